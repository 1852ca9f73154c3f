/*
 * Start screen. Init binds the start button and logo, creates a screen-sized render texture and
 * registers an event on the out clip that hides the dialog. Each show points the vehicle preview
 * camera at that texture, which the raw image displays, and hiding turns the camera off. Pressing
 * start puts the current vehicle into free driving and waits on a loading point before swapping to
 * the control dialog.
 */
using CitySimulation;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StartDialog : BaseDialog<StartDialog>
{
    private const string ANIM_NAME_IN = "UI_Start_In";
    private const string ANIM_NAME_OUT = "UI_Start_Out";

    private MultiImageButton _btnStart;
    private Text _txtBtnStart;
    private Animation _anim;
    private RenderTexture _textureCameraShowRender;
    private RawImage _rawImageCameraShowRender;
    private Image _iconImage;

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        base.Init();
        _btnStart = PanelTran.Find("BtnStart").GetComponent<MultiImageButton>();
        _txtBtnStart = PanelTran.Find("BtnStart/TxtBtn").GetComponent<Text>();
        _anim = PanelTran.GetComponent<Animation>();
        _rawImageCameraShowRender = PanelTran.Find("CameraShowTexture").GetComponent<RawImage>();
        _iconImage = PanelTran.Find("ImgLogo").GetComponent<Image>();

        //Icon改变
        if (LanguageManager.Instance.GetCurLanguage() == LanguageType.Chinese)
        {
            _iconImage.sprite = UtilsTools.LoadSprite("ICON/GameLogo_CN");
        }
        else
        {
            _iconImage.sprite = UtilsTools.LoadSprite("ICON/GameLogo_EN");
        }
        

        _btnStart.onClick.AddListener(() => { OnBtnClick(_btnStart); });

        AnimationEventLoader loader = AnimationEventLoader.BuildBind(_anim);
        // HideByAnim only starts the out clip; this event calls OnAnimOutEnd, which hides the
        // dialog when the clip reaches it.
        loader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1, OnAnimOutEnd);

        // Sized to the screen at Init time, with a 32-bit depth buffer, and kept for the dialog's
        // lifetime.
        _textureCameraShowRender = new RenderTexture(Screen.width, Screen.height, 32);
        _rawImageCameraShowRender.texture = _textureCameraShowRender;
    }

    public override void CanvasHideLogic()
    {
        if (_anim != null)
        {
            // Stops any running clip before the base hide logic runs.
            _anim.Stop();
        }
        base.CanvasHideLogic();
    }

    /// <summary>
    /// 界面显示后，可以显示。
    /// </summary>
    public override void AfterShow()
    {
        base.AfterShow();
        _txtBtnStart.text = LanguageManager.Instance.GetValue(1010001);

        BaseSinglton<CameraManager>.Instance.CameraChooseVehicle.SetTargetTexture(_textureCameraShowRender);
        BaseSinglton<CameraManager>.Instance.CameraChooseVehicle.SetVisble(true);
        BaseSinglton<CameraManager>.Instance.CameraChooseVehicle.OpenRender();
    }

    /// <summary>
    /// 界面隐藏后，需要回收处理。
    /// </summary>
    public override void AfterHide()
    {
        base.AfterHide();
        BaseSinglton<CameraManager>.Instance.CameraChooseVehicle.SetVisble(false);
    }

    public void ShowByAnim()
    {
        Show();
        _anim.Play(ANIM_NAME_IN);
    }
    public void HideByAnim()
    {
        _anim.Play(ANIM_NAME_OUT);
    }

    private void OnAnimOutEnd()
    {
        Hide();
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnStart)
        {
            VehicleManager.Instance.SetDriveState(DriveState.Free);
            VehicleManager.Instance.DriveCurVehicle();

            LoadingPoint loadingPoint = BaseDialog<LoadingResDialog>.Instance.PaddingLodingPoint();
            // The swap waits for the loading point to complete; it then hides directly rather than
            // through the out clip, shows the control dialog and starts the guide only if it is
            // incomplete.
            loadingPoint.CompeletePoint(() =>
            {
                Hide();
                BaseDialog<ControlDialog>.Instance.Show();
                //如果没有完成引导，进入新手引导
                if (!PlayerPrefsTools.IsCompleteGuide)
                {
                    BaseSinglton<GuideManager>.Instance.StartGuide();
                }
            });
        }
    }
}
