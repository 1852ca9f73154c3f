/*
 * An about-us window that finds its labels and buttons under the panel once in Init and fills
 * their texts from the language table on each show. It opens and closes through two clips of the
 * panel's Animation. Closing takes two steps: HideByAnim only plays the out clip, and the event
 * bound at time 1.0 of that clip calls Hide, so the window stays visible until the clip reaches
 * that point. Button clicks go through one handler, which tells the buttons apart by comparing the
 * sender with the cached fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class AboutUsDialog : BaseAdDialog<AboutUsDialog>
{
    /// <summary>
    /// Clip names looked up by name in the panel's Animation, so both clips must exist on that
    /// component.
    /// </summary>
    const string ANIM_NAME_IN = "UI_Window_In";
    const string ANIM_NAME_OUT = "UI_Window_Out";
    Text _txtTitle;
    //文本
    Text _txtQQTitle;
    Text _txtTelTitle;
    Text _txtEmailTitle;
    Text _txtWechatTitle;
    //按钮
    MultiImageButton _btnWechat;
    MultiImageButton _btnQQ;
    MultiImageButton _btnTel;
    MultiImageButton _btnEmail;
    Text _txtBtnWechat;
    Text _txtVersion;
    Button _btnClose;
    Text _txtBtnQQ;
    Text _txtBtnTel;
    Text _txtBtnEmail;
    Animation _anim;

    public AboutUsDialog()
        : base()
    {

    }

    public override void Init()
    {
        base.Init();

        _txtTitle = PanelTran.Find("Window/Title/TxtTitle").GetComponent<Text>();
        _txtQQTitle = PanelTran.Find("Window/AboutQQ/TxtInfo").GetComponent<Text>();
        _txtTelTitle = PanelTran.Find("Window/AboutTel/TxtInfo").GetComponent<Text>();
        _txtEmailTitle = PanelTran.Find("Window/AboutEmail/TxtInfo").GetComponent<Text>();
        _txtWechatTitle = PanelTran.Find("Window/TxtLorroFen").GetComponent<Text>();
        _btnWechat = PanelTran.Find("Window/BtnLorroFen").GetComponent<MultiImageButton>();
        _txtBtnWechat = PanelTran.Find("Window/BtnLorroFen/TxtBtn").GetComponent<Text>();
        _txtVersion = PanelTran.Find("Window/TxtVersion").GetComponent<Text>();
        _btnClose = PanelTran.Find("Window/BtnClose").GetComponent<Button>();
        _txtBtnQQ = PanelTran.Find("Window/AboutQQ/TxtValue").GetComponent<Text>();
        _txtBtnTel = PanelTran.Find("Window/AboutTel/TxtValue").GetComponent<Text>();
        _txtBtnEmail = PanelTran.Find("Window/AboutEmail/TxtValue").GetComponent<Text>();
        // The QQ, phone and email buttons sit on the same objects as their value texts, so tapping
        // the shown value is the click.
        _btnQQ = PanelTran.Find("Window/AboutQQ/TxtValue").GetComponent<MultiImageButton>();
        _btnTel = PanelTran.Find("Window/AboutTel/TxtValue").GetComponent<MultiImageButton>();
        _btnEmail = PanelTran.Find("Window/AboutEmail/TxtValue").GetComponent<MultiImageButton>();
        _anim = PanelTran.GetComponent<Animation>();

        // Each listener passes its own field, which lets OnBtnClick match the sender by reference.
        _btnClose.onClick.AddListener(() => { OnBtnClick(_btnClose); });
        _btnEmail.onClick.AddListener(() => { OnBtnClick(_btnEmail); });
        _btnQQ.onClick.AddListener(() => { OnBtnClick(_btnQQ); });
        _btnTel.onClick.AddListener(() => { OnBtnClick(_btnTel); });
        _btnWechat.onClick.AddListener(() => { OnBtnClick(_btnWechat); });

        AnimationEventLoader loader = AnimationEventLoader.BuildBind(_anim);
        // The hide sequence depends on this event: without it at time 1.0 of the out clip,
        // HideByAnim would animate but never call Hide.
        loader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1.0f, OnAnimOutEnd);
    }



    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();
        if (_anim != null)
        {
            // Stops a running in or out clip when the canvas is hidden, so it does not keep
            // playing on a hidden panel.
            _anim.Stop();
        }
    }

    public override void AfterShow()
    {
        base.AfterShow();
        _txtTitle.text = LanguageManager.Instance.GetValue(1002001);
        _txtQQTitle.text = LanguageManager.Instance.GetValue(1002002);
        _txtTelTitle.text = LanguageManager.Instance.GetValue(1002003);
        _txtEmailTitle.text = LanguageManager.Instance.GetValue(1002004);
        _txtWechatTitle.text = LanguageManager.Instance.GetValue(1002005);
        _txtBtnWechat.text = LanguageManager.Instance.GetValue(1002006);
        // The version line is built from format entry 1002007, with the application version as its
        // only argument.
        _txtVersion.text = LanguageManager.Instance.GetValueToFormat(1002007, new string[] { Application.version });
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }

    /// <summary>
    /// 以动画的形式显示界面
    /// </summary>
    public void ShowByAnim()
    {
        // Show comes first so the panel is active before the in clip starts.
        Show();
        _anim.Play(ANIM_NAME_IN);
    }

    /// <summary>
    /// 以动画的形式隐藏界面
    /// </summary>
    public void HideByAnim()
    {
        _anim.Play(ANIM_NAME_OUT);
    }

    void OnAnimOutEnd()
    {
        Hide();
    }

    /// <summary>
    /// Each matched branch plays the click sound before its action; close uses the animated hide
    /// rather than calling Hide directly.
    /// </summary>
    void OnBtnClick(Button btn)
    {
        if (btn == _btnClose)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            HideByAnim();
        }
        else if (btn == _btnQQ)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            LorroFenAdManager.Instance.SkipQQ("100000000");
        }
        else if (btn == _btnEmail)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            LorroFenAdManager.Instance.OpenEmail();
        }
    }
}
