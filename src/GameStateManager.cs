/// <summary>
/// Global settings shared through static fields; SoundManger plays sounds only while enableSound is
/// true.
/// </summary>
public static class GameStateManager
{
    public static bool enableSound = true;
    public static bool enableMusic = true;
    public static GameMode gameMode;
}
