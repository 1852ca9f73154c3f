/*
 * Turns presses on two on-screen buttons into full-left or full-right steering on the attached
 * CarPhoneInput, centring it on release. BuidBind adds and initialises the component once per
 * panel; EnableMode and DisEnableMode then show or hide the button group and choose which input
 * receives steering.
 */
using UnityEngine;

/// <summary>
/// 按钮方向控制：按住左、右按钮打满方向，松开回正
/// </summary>
public class ControlModeButton : MonoBehaviour
{
    private GameObject _root;
    private CarPhoneInput _carPhoneInput;

    public static ControlModeButton BuidBind(GameObject panelGo)
    {
        ControlModeButton mode = panelGo.GetComponent<ControlModeButton>();
        if (mode != null)
        {
            return mode;
        }
        mode = panelGo.AddComponent<ControlModeButton>();
        // Init runs only for a newly added component, so the button handlers are never subscribed
        // twice.
        mode.Init();
        return mode;
    }

    private void Init()
    {
        _root = transform.Find("ControlModeButton").gameObject;
        PointerHandleEvent btnLeft = _root.transform.Find("BtnLeft").GetComponent<PointerHandleEvent>();
        PointerHandleEvent btnRight = _root.transform.Find("BtnRight").GetComponent<PointerHandleEvent>();
        btnLeft.OnDown += (eventData) => { SetSteer(-1f); };
        btnLeft.OnUp += (eventData) => { SetSteer(0f); };
        btnRight.OnDown += (eventData) => { SetSteer(1f); };
        btnRight.OnUp += (eventData) => { SetSteer(0f); };
        _root.SetActive(false);
    }

    public void EnableMode(CarPhoneInput carPhoneInput)
    {
        _carPhoneInput = carPhoneInput;
        _root.SetActive(true);
    }

    public void DisEnableMode()
    {
        // Steering is centred before the input is dropped, since a button released afterwards can
        // no longer reach it.
        SetSteer(0f);
        _carPhoneInput = null;
        _root.SetActive(false);
    }

    private void SetSteer(float steer)
    {
        if (_carPhoneInput != null)
        {
            _carPhoneInput.SteerInput = steer;
        }
    }
}
