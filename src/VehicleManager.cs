using UnityEngine;
using System.Collections.Generic;

public class VehicleManager : MonoBehaviour
{
    public const string VEHICLE_CFG = "Cfg/vehicle";
    public const string VEHICLE_LEVEL_UP_CFG = "Cfg/vehicleLevelUp";
    const int ATTR_COUNT = 3;
    private static VehicleManager _instance;

    public List<VehicleCfgInfo> _vehicleInfos = new List<VehicleCfgInfo>();
    List<VehicleLevelUpInfo> _levelUpInfos = new List<VehicleLevelUpInfo>();

    public static VehicleManager instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            LoadVehicleCfgs();
            LoadLevelUpCfgs();
        }
    }

    /// <summary>
    /// Columns: id, name, gold, level, life, then start, max and max level of each attribute in
    /// VehicleAttr order.
    /// </summary>
    void LoadVehicleCfgs()
    {
        DataTable table = TableFileReader.ReadTableFileFromRes(VEHICLE_CFG);
        for (int i = 0; i < table.rows.Count; i++)
        {
            VehicleCfgInfo info = new VehicleCfgInfo();
            int index = 0;
            info.id = table.GetInt(i, index++);
            info.name = table.GetString(i, index++);
            info.gold = table.GetInt(i, index++);
            info.level = table.GetInt(i, index++);
            info.life = table.GetInt(i, index++);
            info.startAttr = new int[ATTR_COUNT];
            info.maxAttr = new int[ATTR_COUNT];
            info.maxLevelAttr = new int[ATTR_COUNT];
            for (int a = 0; a < ATTR_COUNT; a++)
            {
                info.startAttr[a] = table.GetInt(i, index++);
                info.maxAttr[a] = table.GetInt(i, index++);
                info.maxLevelAttr[a] = table.GetInt(i, index++);
            }
            _vehicleInfos.Add(info);
        }
    }

    /// <summary>
    /// Columns: bike id, level, then the cost of each attribute in VehicleAttr order. A bike has
    /// one row per level from 1 to its max level.
    /// </summary>
    void LoadLevelUpCfgs()
    {
        DataTable table = TableFileReader.ReadTableFileFromRes(VEHICLE_LEVEL_UP_CFG);
        for (int i = 0; i < table.rows.Count; i++)
        {
            VehicleLevelUpInfo info = new VehicleLevelUpInfo();
            int index = 0;
            info.vehicleId = table.GetInt(i, index++);
            info.level = table.GetInt(i, index++);
            info.consumeGold = new int[ATTR_COUNT];
            for (int a = 0; a < ATTR_COUNT; a++)
            {
                info.consumeGold[a] = table.GetInt(i, index++);
            }
            _levelUpInfos.Add(info);
        }
    }

    public VehicleCfgInfo GetVehicleInfo(int id)
    {
        for (int i = 0; i < _vehicleInfos.Count; i++)
        {
            if (_vehicleInfos[i].id == id)
            {
                return _vehicleInfos[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The cost of taking the bike to this level; null past the last level.
    /// </summary>
    public VehicleLevelUpInfo GetLevelUpInfo(int vehicleId, int level)
    {
        for (int i = 0; i < _levelUpInfos.Count; i++)
        {
            if (_levelUpInfos[i].vehicleId == vehicleId && _levelUpInfos[i].level == level)
            {
                return _levelUpInfos[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The bike in use has an attribute whose next level the player can pay for.
    /// </summary>
    public bool canLevelUpCurVehicle
    {
        get
        {
            VehicleInfo vehicle = PlayerData.instance.curVehicle;
            if (vehicle == null)
            {
                return false;
            }
            for (int a = 0; a < vehicle.attrLevel.Length; a++)
            {
                VehicleLevelUpInfo next = GetLevelUpInfo(vehicle.id, vehicle.attrLevel[a] + 1);
                if (next != null && next.consumeGold[a] <= PlayerData.instance.gold)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public bool CanUpGrade()
    {
        return canLevelUpCurVehicle;
    }

    /// <summary>
    /// Some bike shows GarageNode's red dot: not owned, not bike 3 or 10, affordable, and the
    /// player's level reached.
    /// </summary>
    public bool CanBuyCar()
    {
        int playerLevel = PlayerExpManager.instance.GetPlayerLever();
        for (int i = 0; i < _vehicleInfos.Count; i++)
        {
            VehicleCfgInfo cfg = _vehicleInfos[i];
            if (PlayerData.instance.GetBoughtVehicle(cfg.id) == null
                && cfg.id != 3
                && cfg.id != 10
                && PlayerData.instance.gold >= cfg.gold
                && playerLevel >= cfg.level)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Some glove is not owned and affordable (GarageNode's glove red dot).
    /// </summary>
    public bool CanBuyGlove()
    {
        List<GloveCfgInfo> gloves = GloveManager.instance._gloveInfos;
        for (int i = 0; i < gloves.Count; i++)
        {
            if (PlayerData.instance.GetBoughtGlove(gloves[i].id) == null && PlayerData.instance.gold >= gloves[i].price)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The highest id among the owned bikes; 0 when none is owned.
    /// </summary>
    public int GetBestBikeOfBoughtID()
    {
        int best = 0;
        for (int i = 0; i < _vehicleInfos.Count; i++)
        {
            int id = _vehicleInfos[i].id;
            if (id > best && PlayerData.instance.GetBoughtVehicle(id) != null)
            {
                best = id;
            }
        }
        return best;
    }

    /// <summary>
    /// The bike whose required level is the player's level; null when no bike needs it.
    /// </summary>
    public VehicleCfgInfo GetVehicleInfoWithPlayerExp()
    {
        int playerLevel = PlayerExpManager.instance.GetPlayerLever();
        for (int i = 0; i < _vehicleInfos.Count; i++)
        {
            if (_vehicleInfos[i].level == playerLevel)
            {
                return _vehicleInfos[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The lowest-id bike the player does not own; null when every bike is owned.
    /// </summary>
    public VehicleCfgInfo GetFreeVehicleInfo()
    {
        for (int i = 0; i < _vehicleInfos.Count; i++)
        {
            if (PlayerData.instance.GetBoughtVehicle(_vehicleInfos[i].id) == null)
            {
                return _vehicleInfos[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Worth offering while there is a bike after the best owned one and the player is short of
    /// gold for it (IapManager.GetGoldPackageIapInfo sizes the package by that shortfall).
    /// </summary>
    public bool IsShowGlodPackage()
    {
        VehicleCfgInfo next = GetVehicleInfo(GetBestBikeOfBoughtID() + 1);
        return next != null && PlayerData.instance.gold < next.gold;
    }

    public float GetMaxAttributeFromALL(int attrIndex)
    {
        float max = 0;
        for (int i = 0; i < _vehicleInfos.Count; i++)
        {
            max = Mathf.Max(max, _vehicleInfos[i].maxAttr[attrIndex]);
        }
        return max;
    }

    /// <summary>
    /// The art is not part of the project: the preview is an empty object named after the bike.
    /// </summary>
    public GameObject LoadPreviewModel(VehicleCfgInfo cfg, Vector3 eulerAngles)
    {
        GameObject model = new GameObject(cfg.name);
        model.transform.localEulerAngles = eulerAngles;
        return model;
    }
}
