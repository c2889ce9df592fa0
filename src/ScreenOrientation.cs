/// <summary>
/// The screen edge a menu item slides to; global, so it takes precedence over UnityEngine's type.
/// </summary>
public enum ScreenOrientation
{
    Left,
    Right,
    Top,
    Bottom
}
