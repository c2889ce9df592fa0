/// <summary>
/// Normal is a regular career stage; the other three are the special stages (LevelInfo.special).
/// </summary>
public enum LevelType
{
    Normal,
    Gold,
    Endless,
    TimeTrial
}
