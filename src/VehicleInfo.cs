/*
 * Writes a bike's id, the attribute count and each level and value pair to a binary stream, and
 * Load reads them back in exactly that order, so the two methods must change together. Load finds
 * cfg through VehicleManager.instance, so the manager must exist and have loaded its tables first.
 */
using System.IO;

/// <summary>
/// A bike the player owns, with its attribute levels and values.
/// </summary>
public class VehicleInfo
{
    public int id { get; set; }
    public VehicleCfgInfo cfg { get; set; }
    public int[] attrLevel { get; set; }
    public int[] attr { get; set; }

    public void Save(BinaryWriter bw)
    {
        bw.Write(id);
        bw.Write(attrLevel.Length);
        for (int i = 0; i < attrLevel.Length; i++)
        {
            bw.Write(attrLevel[i]);
            bw.Write(attr[i]);
        }
    }

    public static VehicleInfo Load(BinaryReader br)
    {
        VehicleInfo info = new VehicleInfo();
        info.id = br.ReadInt32();
        // cfg stays null when no config row has this id.
        info.cfg = VehicleManager.instance.GetVehicleInfo(info.id);
        int count = br.ReadInt32();
        info.attrLevel = new int[count];
        info.attr = new int[count];
        for (int i = 0; i < count; i++)
        {
            info.attrLevel[i] = br.ReadInt32();
            info.attr[i] = br.ReadInt32();
        }
        return info;
    }
}
