/// <summary>
/// One row of Cfg/vehicle. The attribute arrays are indexed by VehicleAttr.
/// </summary>
public class VehicleCfgInfo
{
    public int id { get; set; }
    public string name { get; set; }
    public int gold { get; set; }
    public int level { get; set; }
    public int life { get; set; }
    public int[] startAttr { get; set; }
    public int[] maxAttr { get; set; }
    public int[] maxLevelAttr { get; set; }

    /// <summary>
    /// A newly bought bike: every attribute at level 0 with its start value.
    /// </summary>
    public VehicleInfo CreateVehicle()
    {
        VehicleInfo info = new VehicleInfo();
        info.id = id;
        info.cfg = this;
        info.attrLevel = new int[startAttr.Length];
        info.attr = (int[])startAttr.Clone();
        return info;
    }
}
