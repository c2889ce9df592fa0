/// <summary>
/// The text tables' language columns, in column order after the id.
/// </summary>
public enum LaunguageType
{
    EN,
    CN,
    NUMTYPE
}
