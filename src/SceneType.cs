/// <summary>
/// The kinds of setting a scene can take: highway, city or desert.
/// </summary>
public enum SceneType
{
    Highway,
    City,
    Desert
}
