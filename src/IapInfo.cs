/*
 * Plain data for one in-app purchase offer: what it grants, its current and old price, and display
 * and bonus fields read by other code.
 */
using UnityEngine;

public class IapInfo
{
    public int id {get;set;}
    public int gold { get; set; }
    public int diamond { get; set; }
    public float price { get; set; }
    public float oldPrice { get; set; }
    public int hot { get; set; }
    public int value { get; set; }
    public int colorbar { get; set; }
    public int noads { get; set; }
    public int addpercent { get; set; }
    public int bikeid { get; set; }
}
