/*
 * Steers from a straight slider: while enabled, every slider change sets CarPhoneInput.SteerInput
 * from the slider's offset from its midpoint. BuidBind creates and initialises the component once
 * per panel, and EnableMode and DisEnableMode show or hide the slider and choose the input it
 * drives.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 滑条方向控制：滑条中点为正，向两端滑动转向
/// </summary>
public class ControlModeLine : MonoBehaviour
{
    /// <summary>
    /// 滑条中点
    /// </summary>
    private const float STEER_MID_VALUE = 0.5f;
    /// <summary>
    /// 滑条值换算成方向值的系数，滑到端点时方向打满
    /// </summary>
    private const float STEER_AXIS_COFF = 2f;

    private GameObject _root;
    private Slider _sliderSteer;
    private CarPhoneInput _carPhoneInput;

    public static ControlModeLine BuidBind(GameObject panelGo)
    {
        ControlModeLine mode = panelGo.GetComponent<ControlModeLine>();
        if (mode != null)
        {
            return mode;
        }
        mode = panelGo.AddComponent<ControlModeLine>();
        mode.Init();
        return mode;
    }

    private void Init()
    {
        _root = transform.Find("ControlModeLine").gameObject;
        _sliderSteer = _root.transform.Find("SliderSteer").GetComponent<Slider>();
        _sliderSteer.onValueChanged.AddListener(OnSteerChange);
        _root.SetActive(false);
    }

    public void EnableMode(CarPhoneInput carPhoneInput)
    {
        _carPhoneInput = carPhoneInput;
        _sliderSteer.value = STEER_MID_VALUE;
        _root.SetActive(true);
    }

    public void DisEnableMode()
    {
        // The slider is centred while the input is still set, so a moved slider's change event
        // zeroes the car's steering before the input is dropped.
        _sliderSteer.value = STEER_MID_VALUE;
        _carPhoneInput = null;
        _root.SetActive(false);
    }

    private void OnSteerChange(float value)
    {
        if (_carPhoneInput != null)
        {
            // For example 0.2 gives (0.2 - 0.5) * 2 = -0.6, steering left as the button mode's -1
            // does.
            _carPhoneInput.SteerInput = Mathf.Clamp((value - STEER_MID_VALUE) * STEER_AXIS_COFF, -1f, 1f);
        }
    }
}
