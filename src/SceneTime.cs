/// <summary>
/// The time of day a scene can be set at.
/// </summary>
public enum SceneTime
{
    Day,
    Dusk,
    Night
}
