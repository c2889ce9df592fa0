/// <summary>
/// The phases of one press: pressed, held and released.
/// </summary>
public enum InputState
{
    Down,
    On,
    Up
}
