using UnityEngine;

/// <summary>
/// The one scene object of type T, found again after a scene load has destroyed the last one.
/// </summary>
public class TSingletonn<T> where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType<T>(true);
            }
            return _instance;
        }
    }
}
