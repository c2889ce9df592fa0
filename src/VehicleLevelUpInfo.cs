/// <summary>
/// One row of Cfg/vehicleLevelUp: the gold that takes each attribute of a bike to this level.
/// </summary>
public class VehicleLevelUpInfo
{
    public int vehicleId { get; set; }
    public int level { get; set; }
    public int[] consumeGold { get; set; }
}
