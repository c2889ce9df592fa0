/// <summary>
/// The kind of input being read: none, touch, or two mouse variants.
/// </summary>
public enum InputType
{
    None,
    Touch,
    Mouse1,
    Mouse2
}
