/*
 * Config record for one level. special is computed rather than stored, and is true for Gold,
 * Endless and TimeTrial levels.
 */
using UnityEngine;

public class LevelInfo
{
    public int id { get; set; }
    /// <summary>
    /// LevelGroup divides the last level's group by the page size to decide which pages to hide.
    /// </summary>
    public int group { get; set; }
    public string name { get; set; }
    public string desc { get; set; }
    public int passTime { get; set; }
    public LevelType levelType { get; set; }
    public TrackType trackType { get; set; }
    public int distance { get; set; }
    public int param1 { get; set; }
    public int param2 { get; set; }
    public int prize { get; set; }

    //额外设置获取
    public bool special
    {
        get
        {
            return levelType == LevelType.Gold || levelType == LevelType.Endless || levelType == LevelType.TimeTrial;
        }
    }
    public SceneType sceneType { get; set; }
    public SceneTime sceneTime { get; set; }
    public int maxSpeed { get; set; }
    public int minSpeed { get; set; }
    public int cashFirst { get; set; }
    public int prizeFirst { get; set;}
    public int minVehicles { get; set; }
    public int maxVehicles { get; set; }
}
