/*
 * Holds one vehicle's row from the vehicle config table: asset paths, per-level physics tuning,
 * per-level upgrade costs and preview values, the unlock rule, price, camera id and repair cost.
 * FormatTxtData reads fixed columns 0 to 27, so a shorter row makes the list indexer throw. Each
 * Get method uses its level as an index into one list and throws, with the vehicle id in the
 * message, when the level is not below that list's length. Power level selects drive force and
 * force curve; control level selects tire friction, anti-roll, brake force and brake-to-slip;
 * durable level selects the durable coefficient.
 */
using System;
using System.Collections.Generic;

public class VehicleContent : BaseContent
{
    public string Name;
    public string PrefabPath;
    public string TexturePath;
    public int Maxlv;
    /// <summary>
    /// The field initializers give empty lists until FormatTxtData replaces each one with the
    /// parsed list, so any Get call made before parsing throws for every level.
    /// </summary>
    public List<float> TireFirctionList = new List<float>();
    public List<float> AntiRollList = new List<float>();
    public List<float> DriveForceList = new List<float>();
    public List<float> ForceCurveList = new List<float>();
    public List<float> BrakeForceList = new List<float>();
    public List<float> BrakeForceToMaxSlipList = new List<float>();
    public List<float> DruableCoefList = new List<float>();
    public float AutoCutDownDurableCoef;
    public float TreatmentTimeCoff;
    public float FreeMoneySubsidy;
    public List<int> PowerUpgradeCostList = new List<int>();
    public List<int> ControlUpgradeCostList = new List<int>();
    public List<int> DurableUpgradeCostList = new List<int>();
    public List<int> PowerPropertyPreviewList = new List<int>();
    public List<int> ControlPropertyPreviewList = new List<int>();
    public List<int> DurablePropertyPreviewList = new List<int>();
    public UnlockCondition UnlockCondition;
    /// <summary>
    /// Kept as raw column text; nothing here parses it.
    /// </summary>
    public string UnlockConditionParam;
    public int StarDriveAdditionDesId;
    public int Price;
    public int CameraConfigId;
    public string DamageInfoPath;
    public int RepairCost;
    

    public VehicleContent() : base()
    {
    }

    /// <summary>
    /// Row layout: 0 id, 1 name, 2 prefab path, 3 texture path, 4 max level, 5 to 11 float lists,
    /// 12 to 14 floats, 15 to 20 int lists, 21 unlock enum, 22 unlock param, 23 to 25 ints, 26
    /// damage-info path, 27 repair cost.
    /// </summary>
    public override void FormatTxtData(List<string> rowData)
    {
        this.Id = int.Parse(rowData[0]);
        this.Name = rowData[1];
        this.PrefabPath = rowData[2];
        this.TexturePath = rowData[3];
        Maxlv = int.Parse(rowData[4]);
        // List and float columns go through ContentTools, so their separator format is whatever that
        // helper expects; int columns use int.Parse and throw on empty or malformed text.
        TireFirctionList = ContentTools.FormatStringToFloatList(rowData[5]);
        AntiRollList = ContentTools.FormatStringToFloatList(rowData[6]);
        DriveForceList = ContentTools.FormatStringToFloatList(rowData[7]);
        ForceCurveList = ContentTools.FormatStringToFloatList(rowData[8]);
        BrakeForceList = ContentTools.FormatStringToFloatList(rowData[9]);
        BrakeForceToMaxSlipList = ContentTools.FormatStringToFloatList(rowData[10]);
        DruableCoefList = ContentTools.FormatStringToFloatList(rowData[11]);
        AutoCutDownDurableCoef = ContentTools.FormatStringToFloat(rowData[12]);
        TreatmentTimeCoff = ContentTools.FormatStringToFloat(rowData[13]);
        FreeMoneySubsidy = ContentTools.FormatStringToFloat(rowData[14]);
        PowerUpgradeCostList = ContentTools.FormatStringToIntList(rowData[15]);
        ControlUpgradeCostList = ContentTools.FormatStringToIntList(rowData[16]);
        DurableUpgradeCostList = ContentTools.FormatStringToIntList(rowData[17]);
        PowerPropertyPreviewList = ContentTools.FormatStringToIntList(rowData[18]);
        ControlPropertyPreviewList = ContentTools.FormatStringToIntList(rowData[19]);
        DurablePropertyPreviewList = ContentTools.FormatStringToIntList(rowData[20]);
        // A C# enum cast accepts any integer, so a number with no matching UnlockCondition member
        // is stored without error.
        UnlockCondition = (UnlockCondition)int.Parse(rowData[21]);
        UnlockConditionParam = rowData[22];
        StarDriveAdditionDesId = int.Parse(rowData[23]);
        Price = int.Parse(rowData[24]);
        CameraConfigId = int.Parse(rowData[25]);
        DamageInfoPath = rowData[26];
        RepairCost = int.Parse(rowData[27]);
    }

    /// <summary>
    /// Worked case: with PowerPropertyPreviewList [10, 20, 30], level 2 returns 30 and level 3
    /// throws. A negative level passes the check, and the List indexer then throws
    /// ArgumentOutOfRangeException instead.
    /// </summary>
    public int GetPowerPreviewValue(int powerLv)
    {
        if (powerLv < PowerPropertyPreviewList.Count)
        {
            return PowerPropertyPreviewList[powerLv];
        }
        else
        {
            throw new Exception("Power属性列表大小不足等级数量！Vehicle配置表ID：" + this.Id);
        }
    }

    public int GetControlPreviewValue(int controlLv)
    {
        if (controlLv < ControlPropertyPreviewList.Count)
        {
            return ControlPropertyPreviewList[controlLv];
        }
        else
        {
            throw new Exception("Control属性列表大小不足等级数量！Vehicle配置表ID：" + Id);
        }
    }
    public int GetDurablePreviewValue(int durableLv)
    {
        if (durableLv < DurablePropertyPreviewList.Count)
        {
            return DurablePropertyPreviewList[durableLv];
        }
        else
        {
            throw new Exception("Durable属性列表大小不足等级数量！Vehicle配置表ID：" + Id);
        }
    }


    /// <summary>
    /// The cost lookups follow the same index-by-level rule, but only the power variant puts the
    /// failing index in its message.
    /// </summary>
    public int GetPowerUpGradeCost(int powerLv)
    {
        if (powerLv < PowerUpgradeCostList.Count)
        {
            return PowerUpgradeCostList[powerLv];
        }
        else
        {
            throw new Exception("Power升级消耗列表大小不足等级数量！Vehicle配置表ID：" + Id + "index:" + powerLv);
        }
    }
    public int GetControlUpGradeCost(int controlLv)
    {
        if (controlLv < ControlUpgradeCostList.Count)
        {
            return ControlUpgradeCostList[controlLv];
        }
        else
        {
            throw new Exception("Control升级消耗列表大小不足等级数量！Vehicle配置表ID：" + Id);
        }
    }
    public int GetDurableUpGradeCost(int durableLv)
    {
        if (durableLv < DurableUpgradeCostList.Count)
        {
            return DurableUpgradeCostList[durableLv];
        }
        else
        {
            throw new Exception("Durable升级消耗列表大小不足等级数量！Vehicle配置表ID：" + Id);
        }
    }
    /// <summary>
    /// The physics getters index by level in the same way. For example, a DriveForceList of 4
    /// entries accepts levels 0 to 3, and these messages name the list and the failing index.
    /// </summary>
    public float GetDriveForceValue(int powerLv)
    {
        if (powerLv < DriveForceList.Count)
        {
            return DriveForceList[powerLv];
        }
        else
        {
            throw new Exception("索引超出范围！ VehicleContent Id: " + Id + "DriveForceList不存在Index:" + powerLv);
        }
    }
    public float GetForceCurveValue(int powerLv)
    {
        if (powerLv < ForceCurveList.Count)
        {
            return ForceCurveList[powerLv];
        }
        else
        {
            throw new Exception("索引超出范围！ VehicleContent Id: " + Id + "ForceCurveList不存在Index:" + powerLv);
        }
    }

    /// <summary>
    /// Tire friction, anti-roll, brake force and brake-to-slip all take the same control level, so
    /// all four lists need more entries than the highest control level used.
    /// </summary>
    public float GetTireFirctionValue(int controlLv)
    {
        if (controlLv < TireFirctionList.Count)
        {
            return TireFirctionList[controlLv];
        }
        else
        {
            throw new Exception("索引超出范围！ VehicleContent Id: " + Id + "TireFirctionList不存在Index:" + controlLv);
        }
    }
    public float GetAntiRollValue(int controlLv)
    {
        if (controlLv < AntiRollList.Count)
        {
            return AntiRollList[controlLv];
        }
        else
        {
            throw new Exception("索引超出范围！ VehicleContent Id: " + Id + "AntiRollList不存在Index:" + controlLv);
        }
    }
    public float GetBrakeForceValue(int controlLv)
    {
        if (controlLv < BrakeForceList.Count)
        {
            return BrakeForceList[controlLv];
        }
        else
        {
            throw new Exception("索引超出范围！ VehicleContent Id: " + Id + "BrakeForceList不存在Index:" + controlLv);
        }
    }
    public float GetBrakeForceToMaxSlipValue(int controlLv)
    {
        if (controlLv < BrakeForceToMaxSlipList.Count)
        {
            return BrakeForceToMaxSlipList[controlLv];
        }
        else
        {
            throw new Exception("索引超出范围！ VehicleContent Id: " + Id + "BrakeForceToMaxSlipList不存在Index:" + controlLv);
        }
    }

    /// <summary>
    /// Maxlv is not consulted by any of these getters; the only bound each one checks is its own
    /// list's length.
    /// </summary>
    public float GetTotalDurableCoef(int durableLv)
    {
        if (durableLv < DruableCoefList.Count)
        {
            return DruableCoefList[durableLv];
        }
        else
        {
            throw new Exception("索引超出范围！ VehicleContent Id: " + Id + "BrakeForceToMaxSlipList不存在Index:" + durableLv);
        }
    }

}
