/// <summary>
/// One vehicle's saved state (owned, levels, durability), with its table row. Built and saved by
/// SaveDataManager. Levels run from 0 to MaxLv.
/// </summary>
public class VehicleInfo
{
    public int Id;
    public VehicleContent Content;
    public bool IsOwn;
    public int PowerLv;
    public int ControlLv;
    public int DurableLv;
    /// <summary>
    /// 剩余耐久系数（每单位质量的耐久）
    /// </summary>
    public float CurDurableCoef;
    /// <summary>
    /// 低耐久警告是否已经弹出过
    /// </summary>
    public bool DurableWarn;

    public int MaxLv { get { return Content.Maxlv; } }

    public int CurPowerPreviewValue { get { return Content.GetPowerPreviewValue(PowerLv); } }
    public int CurControlPreviewValue { get { return Content.GetControlPreviewValue(ControlLv); } }
    public int CurDurablePreviewValue { get { return Content.GetDurablePreviewValue(DurableLv); } }

    /// <summary>
    /// 升一级增加的属性值，满级为0
    /// </summary>
    public int NextPowerLvAddition { get { return PowerLv < MaxLv ? Content.GetPowerPreviewValue(PowerLv + 1) - CurPowerPreviewValue : 0; } }
    public int NextControlLvAddition { get { return ControlLv < MaxLv ? Content.GetControlPreviewValue(ControlLv + 1) - CurControlPreviewValue : 0; } }
    public int NextDurableLvAddition { get { return DurableLv < MaxLv ? Content.GetDurablePreviewValue(DurableLv + 1) - CurDurablePreviewValue : 0; } }

    public int NextUpGradePowerLvCost() { return Content.GetPowerUpGradeCost(PowerLv); }
    public int NextUpGradeControlLvCost() { return Content.GetControlUpGradeCost(ControlLv); }
    public int NextUpGradeDurableLvCost() { return Content.GetDurableUpGradeCost(DurableLv); }
}
