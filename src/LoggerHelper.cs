/// <summary>
/// Sends debug messages to Unity's console through Debug.Log.
/// </summary>
public static class LoggerHelper
{
    public static void Debug(string message)
    {
        UnityEngine.Debug.Log(message);
    }
}
