/*
 * Holds the car's selected gear, starting in park, which other code reads and changes through
 * ChangeGearSelector; no shifting rule is enforced, so any gear can follow any other.
 */
using UnityEngine;

/// <summary>
/// 档位：P 驻车，D 前进，R 倒车
/// </summary>
public enum TransmissionGearSelector
{
    P,
    D,
    R,
}

/// <summary>
/// 车的变速箱，只记录当前档位；CarPhoneInput 按档位把油门交给车辆控制器
/// </summary>
public class GearBox : MonoBehaviour
{
    private TransmissionGearSelector _transmissionGearSelector = TransmissionGearSelector.P;

    public TransmissionGearSelector TransmissionGearSelector
    {
        get { return _transmissionGearSelector; }
    }

    public void ChangeGearSelector(TransmissionGearSelector gearSelector)
    {
        _transmissionGearSelector = gearSelector;
    }
}
