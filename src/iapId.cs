/// <summary>
/// Ids of in-app purchases; only Novicepackage, set to 21, is defined.
/// </summary>
public enum iapId
{
    Novicepackage = 21
}
