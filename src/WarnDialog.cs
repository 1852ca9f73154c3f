/*
 * Warning window with an ad banner. Init binds the durability and tip texts, the ad-fix and close
 * buttons, and an out-clip event that hides the window. Each show displays a banner at the top and
 * sets localized texts, and each hide removes the banner. Close plays the out clip; the ad-fix
 * button only plays a click sound.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class WarnDialog : BaseAdDialog<WarnDialog>
{
    private const string ANIM_NAME_IN = "UI_Window_Side_In";
    private const string ANIM_NAME_OUT = "UI_Window_Side_Out";

    private Text _txtTitle;
    private Image _imgNotice;
    private Text _txtDurable;
    private Text _txtTips;
    private Text _txtDes;
    private MultiImageButton _btnAdToFix;
    private Text _txtBtnAdToFix;
    private Button _btnClose;

    private Animation _anim;

    /// <summary>
    /// 构造
    /// </summary>
    public WarnDialog()
        : base()
    {

    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        base.Init();
        _txtDurable = this.PanelTran.Find("Window/ImgNotice/TxtDurable").GetComponent<Text>();
        _txtTips = this.PanelTran.Find("Window/TxtInfo").GetComponent<Text>();
        _btnAdToFix = this.PanelTran.Find("Window/BtnVideo").GetComponent<MultiImageButton>();
        _txtBtnAdToFix = this.PanelTran.Find("Window/BtnVideo/TxtBtn").GetComponent<Text>();
        _btnClose = this.PanelTran.Find("Window/BtnClose").GetComponent<Button>();

        _anim = PanelTran.GetComponent<Animation>();

        _btnClose.onClick.AddListener(() => { this.OnBtnClick(_btnClose); });
        _btnAdToFix.onClick.AddListener(() => { this.OnBtnClick(_btnAdToFix); });

        AnimationEventLoader loader = AnimationEventLoader.BuildBind(_anim);
        loader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1, OnAnimOutEnd);
    }

    public override void CanvasHideLogic()
    {
        if (_anim != null)
        {
            // Stops any running clip, such as the out clip, before the base hide logic runs.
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
        QiXunAdManager.Instance.ShowBanner(QiXunSdk.TOP, QiXunSdk.PAGE_MAIN);
        _txtBtnAdToFix.text = LanguageManager.Instance.GetValue(1009004);
        _txtTips.text = LanguageManager.Instance.GetValue(1009003);

        // The ad-fix button is hidden on every show, so it is out of reach even though its label
        // is set.
        _btnAdToFix.gameObject.SetActive(false);
        _btnAdToFix.gameObject.SetActive(false);
    }

    /// <summary>
    /// 界面隐藏后，需要回收处理。
    /// </summary>
    public override void AfterHide()
    {
        base.AfterHide();
        // Pairs with ShowBanner in AfterShow, so the banner lasts only while the window is shown.
        QiXunAdManager.Instance.HideBanner();
    }

    public void ShowByAnim()
    {
        Show();
        _anim.Play(ANIM_NAME_IN);
    }
    /// <summary>
    /// Only plays the out clip; Hide is called from the clip's event through OnAnimOutEnd.
    /// </summary>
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

        // base.OnBtnClick is not called, so a click runs only the branches below.
        if (btn == _btnClose)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            HideByAnim();
        }
        else if (btn == _btnAdToFix)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
        }
    }
}
