/// <summary>
/// Also the index of the tab highlight in GaragePanel.typeHighLight.
/// </summary>
public enum GaragePanelType
{
    Attribute = 0,
    Bike,
    Glove
}
