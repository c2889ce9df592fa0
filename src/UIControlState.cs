/// <summary>
/// The UI screens a controller can be in, from Entry through Level.
/// </summary>
public enum UIControlState
{
    Entry,
    Main,
    GameMode,
    Garage,
    Level
}
