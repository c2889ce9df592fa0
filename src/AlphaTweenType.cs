/// <summary>
/// Picks UIScaler's fade: None leaves alpha alone, while ToOne fades it along with the scale.
/// </summary>
public enum AlphaTweenType
{
    None,
    ToOne
}
