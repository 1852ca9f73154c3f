/// <summary>
/// 可升级的车辆属性
/// </summary>
public enum VehiclePropertyType
{
    Power,
    Control,
    Durable,
}

/// <summary>
/// 车辆性能参数：动力相关按动力等级、操控相关按操控等级从车辆配置中取值，交给车辆控制器使用
/// </summary>
public class VehiclePropertyConfig
{
    /// <summary>
    /// DriveForce and ForceCurve follow the power level; the other four follow the control level.
    /// </summary>
    public float DriveForce;
    public float ForceCurve;
    public float TireFriction;
    public float AntiRoll;
    public float BrakeForce;
    public float BrakeForceToMaxSlip;

    /// <summary>
    /// Values are fixed at build time, so a level change needs a new config passed again to
    /// VehicleController.SetVehicleProperty.
    /// </summary>
    public VehiclePropertyConfig(VehicleContent content, int powerLv, int controlLv)
    {
        // A broken-down car keeps 0.3 of this, for example 2000 becomes 600.
        DriveForce = content.GetDriveForceValue(powerLv);
        ForceCurve = content.GetForceCurveValue(powerLv);
        TireFriction = content.GetTireFirctionValue(controlLv);
        AntiRoll = content.GetAntiRollValue(controlLv);
        BrakeForce = content.GetBrakeForceValue(controlLv);
        BrakeForceToMaxSlip = content.GetBrakeForceToMaxSlipValue(controlLv);
    }
}
