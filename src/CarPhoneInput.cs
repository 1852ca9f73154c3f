/*
 * Each frame, turns the held pedal flags, the gear selector and SteerInput into the vehicle
 * controller's throttle, handbrake, brake and steer inputs. Nothing is written until both Target
 * and GearBox are assigned.
 */
using UnityEngine;

/// <summary>
/// 手机触屏输入：每帧把油门、刹车和方向经过变速箱的档位交给车辆控制器。
/// D 档油门向前，R 档油门向后，P 档拉住手刹；熄火（未系安全带）时油门无效。
/// </summary>
public class CarPhoneInput : MonoBehaviour
{
    public EVP.VehicleController Target;

    public GearBox GearBox;

    /// <summary>
    /// 方向输入 -1(左)..1(右)，由当前的方向控制方式写入
    /// </summary>
    public float SteerInput;

    private bool _isBakeOn;
    private bool _isThrottleOn;

    public bool IsBakeOn
    {
        get { return _isBakeOn; }
    }

    public void OpenBake()
    {
        _isBakeOn = true;
    }

    public void CloseBake()
    {
        _isBakeOn = false;
    }

    public void OpenThrottle()
    {
        _isThrottleOn = true;
    }

    public void CloseThrottle()
    {
        _isThrottleOn = false;
    }

    public void ChangeGearSelector(TransmissionGearSelector gearSelector)
    {
        GearBox.ChangeGearSelector(gearSelector);
    }

    private void Update()
    {
        if (Target == null || GearBox == null)
        {
            return;
        }

        // Throttle counts only while the vehicle manager reports the belt fastened, so holding the
        // pedal unbelted sends 0.
        float throttle = _isThrottleOn && BaseSinglton<CitySimulation.VehicleManager>.Instance.HaveFastenBelt ? 1f : 0f;
        switch (GearBox.TransmissionGearSelector)
        {
            case TransmissionGearSelector.D:
                Target.throttleInput = throttle;
                Target.handbrakeInput = 0f;
                break;
            case TransmissionGearSelector.R:
                Target.throttleInput = -throttle;
                Target.handbrakeInput = 0f;
                break;
            // Any gear other than D or R zeroes the throttle and holds the handbrake on.
            default:
                Target.throttleInput = 0f;
                Target.handbrakeInput = 1f;
                break;
        }
        // The foot brake applies in every gear, separately from the handbrake. For example, in R
        // with both pedals held, throttle -1 and brake 1 are sent together.
        Target.brakeInput = _isBakeOn ? 1f : 0f;
        Target.steerInput = SteerInput;
    }
}
