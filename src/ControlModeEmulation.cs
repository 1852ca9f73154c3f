/*
 * Maps a steering-wheel slider onto CarPhoneInput.SteerInput while the mode is enabled; BuildBind
 * creates and initialises the component once per panel, and EnableMode and DisEnableMode show or
 * hide the wheel and set which input it drives.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 模拟方向盘控制：方向盘的转角是一个滑条，0 为左打满，1 为右打满，0.5 为正
/// </summary>
public class ControlModeEmulation : MonoBehaviour
{
    private const float STEER_MID_VALUE = 0.5f;
    private const float STEER_AXIS_COFF = 2f;

    private GameObject _root;
    private Slider _steerWheel;
    private CarPhoneInput _carPhoneInput;

    public static ControlModeEmulation BuildBind(GameObject panelGo)
    {
        ControlModeEmulation mode = panelGo.GetComponent<ControlModeEmulation>();
        if (mode != null)
        {
            return mode;
        }
        mode = panelGo.AddComponent<ControlModeEmulation>();
        mode.Init();
        return mode;
    }

    private void Init()
    {
        _root = transform.Find("ControlModeEmulation").gameObject;
        _steerWheel = _root.transform.Find("SteerWheel").GetComponent<Slider>();
        _steerWheel.onValueChanged.AddListener(OnSteerChange);
        _root.SetActive(false);
    }

    public void EnableMode(CarPhoneInput carPhoneInput)
    {
        _carPhoneInput = carPhoneInput;
        // The input is assigned before the wheel is centred, so the resulting value change, if
        // any, sets its steering to zero.
        _steerWheel.value = STEER_MID_VALUE;
        _root.SetActive(true);
    }

    public void DisEnableMode()
    {
        _steerWheel.value = STEER_MID_VALUE;
        _carPhoneInput = null;
        _root.SetActive(false);
    }

    private void OnSteerChange(float value)
    {
        if (_carPhoneInput != null)
        {
            // For example 0.75 gives (0.75 - 0.5) * 2 = 0.5 and 0 gives -1; the clamp keeps the
            // result within -1 to 1.
            _carPhoneInput.SteerInput = Mathf.Clamp((value - STEER_MID_VALUE) * STEER_AXIS_COFF, -1f, 1f);
        }
    }
}
