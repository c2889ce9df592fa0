/*
 * Rebuilds the garage's tile list. RefreshGarageInfos clears content, then walks the bike or glove
 * configs and adds one cloned node per id. Awake stores the instance for the static property.
 */
using UnityEngine;

/// <summary>
/// Lays out the garage's tiles for the tab GaragePanel.garagePanelType names: one GarageNode per
/// bike or per glove, made from the template node.
/// </summary>
public class GarageInfos : MonoBehaviour
{
    private static GarageInfos _instance;
    public GarageNode nodeTemplate;
    public Transform content;

    public static GarageInfos instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    public void RefreshGarageInfos()
    {
        // Destroy removes objects at frame end, so the old tiles still sit under content while the
        // new ones are added.
        for (int i = content.childCount - 1; i >= 0; i--)
        {
            Destroy(content.GetChild(i).gameObject);
        }
        // The Attribute tab matches neither branch, so content is left empty.
        if (GaragePanel.garagePanelType == GaragePanelType.Bike)
        {
            foreach (VehicleCfgInfo info in VehicleManager.instance._vehicleInfos)
            {
                AddNode(info.id);
            }
        }
        else if (GaragePanel.garagePanelType == GaragePanelType.Glove)
        {
            foreach (GloveCfgInfo info in GloveManager.instance._gloveInfos)
            {
                AddNode(info.id);
            }
        }
    }

    void AddNode(int id)
    {
        // Init runs after the node is parented and activated, so it sets itself up already placed
        // in the list.
        GarageNode node = Instantiate<GarageNode>(nodeTemplate);
        node.transform.SetParent(content);
        node.gameObject.name = "node_" + id;
        node.gameObject.SetActive(true);
        node.Init(GaragePanel.garagePanelType, id);
    }
}
