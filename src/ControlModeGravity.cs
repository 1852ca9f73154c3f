/*
 * Steers from the phone's sideways tilt: each frame while an input is set, Update scales
 * Input.acceleration.x, clamps it to -1..1 and writes it into SteerInput. No UI is involved, so
 * BuildBind just adds the component without an Init step.
 */
using UnityEngine;

/// <summary>
/// 重力感应控制：手机左右倾斜转向
/// </summary>
public class ControlModeGravity : MonoBehaviour
{
    /// <summary>
    /// 倾斜量换算成方向值的系数，倾斜一半时方向打满
    /// </summary>
    private const float STEER_AXIS_COFF = 2f;

    private CarPhoneInput _carPhoneInput;

    public static ControlModeGravity BuildBind(GameObject panelGo)
    {
        ControlModeGravity mode = panelGo.GetComponent<ControlModeGravity>();
        if (mode != null)
        {
            return mode;
        }
        return panelGo.AddComponent<ControlModeGravity>();
    }

    public void EnableMode(CarPhoneInput carPhoneInput)
    {
        _carPhoneInput = carPhoneInput;
    }

    public void DisEnableMode()
    {
        if (_carPhoneInput != null)
        {
            _carPhoneInput.SteerInput = 0f;
        }
        _carPhoneInput = null;
    }

    private void Update()
    {
        if (_carPhoneInput != null)
        {
            // A tilt of -0.3 gives -0.6 steering; DisEnableMode zeroes the value so the car does
            // not keep the last tilt.
            _carPhoneInput.SteerInput = Mathf.Clamp(Input.acceleration.x * STEER_AXIS_COFF, -1f, 1f);
        }
    }
}
