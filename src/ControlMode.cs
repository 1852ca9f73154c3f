/// <summary>
/// 车辆操控方式，保存在存档中，由设置界面切换
/// </summary>
public enum ControlMode
{
    EmulationSteer,
    LineSteer,
    ButtonSteer,
    GravitySensor,
}
