/*
 * Shows a confirmation window with yes, no and close buttons, and runs the caller's callbacks from
 * it. ShowInfo shows the dialog, sets the message and stores the two handlers. A click runs the
 * matching handler, clears both handlers and plays the out animation. Hide is called by the
 * animation event at the end of the out clip, not directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class MakeSureDialog : BaseDialog<MakeSureDialog>
{
    public delegate void OnMakeSureBtnClickHandle();

    private const string ANIM_NAME_IN = "UI_Window_In";
    private const string ANIM_NAME_OUT = "UI_Window_Out";

    /// <summary>
    /// Both handlers are set per call by ShowInfo and are cleared after any button press.
    /// </summary>
    private OnMakeSureBtnClickHandle _btnYesHandle;
    private OnMakeSureBtnClickHandle _btnNoHandle;

    private Text _txtTitle;
    private Text _txtInfo;
    private Text _txtBtnYes;
    private Text _txtBtnNo;

    private MultiImageButton _btnYes;
    private MultiImageButton _btnNo;
    private Button _btnClose;

    private Animation _anim;
    /// <summary>
    /// While the out animation runs, this lets the Block object take raycasts; it is turned off
    /// again on the next show.
    /// </summary>
    private CanvasGroup _block;

    public override void Init()
    {
        base.Init();

        _txtTitle = PanelTran.Find("Window/Title/TxtTitle").GetComponent<Text>();
        _txtInfo = PanelTran.Find("Window/TxtInfo").GetComponent<Text>();
        _txtBtnYes = PanelTran.Find("Window/BtnYes/TxtBtn").GetComponent<Text>();
        _txtBtnNo = PanelTran.Find("Window/BtnNo/TxtBtn").GetComponent<Text>();

        _btnYes = PanelTran.Find("Window/BtnYes").GetComponent<MultiImageButton>();
        _btnNo = PanelTran.Find("Window/BtnNo").GetComponent<MultiImageButton>();
        _btnClose = PanelTran.Find("Window/BtnClose").GetComponent<Button>();

        _anim = PanelTran.GetComponent<Animation>();
        _block = PanelTran.Find("Block").GetComponent<CanvasGroup>();

        _btnYes.onClick.AddListener(() =>
        {
            OnBtnClick(_btnYes);
        });

        _btnNo.onClick.AddListener(() =>
        {
            OnBtnClick(_btnNo);
        });

        _btnClose.onClick.AddListener(() =>
        {
            OnBtnClick(_btnClose);
        });

        AnimationEventLoader animEventLoader = AnimationEventLoader.BuildBind(_anim);
        // Hide is bound to the out clip, so HideByAnim's animation is what finally closes the
        // window.
        animEventLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1.0f, Hide);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();

        _anim.Play(ANIM_NAME_IN);
        _block.blocksRaycasts = false;
    }

    public override void CanvasHideLogic()
    {
        if (_anim != null)
        {
            _anim.Stop();
        }

        base.CanvasHideLogic();
    }

    public override void AfterShow()
    {
        base.AfterShow();

        // Title and button labels are localized on every show, while the message text comes from
        // ShowInfo.
        _txtTitle.text = LanguageManager.Instance.GetValue(1016001);
        _txtBtnYes.text = LanguageManager.Instance.GetValue(1016002);
        _txtBtnNo.text = LanguageManager.Instance.GetValue(1016003);
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);

        if (btn == _btnYes)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            // The handler runs before ClearBtnHandle. A handler that calls ShowInfo again would
            // have its new handlers cleared right after.
            if (_btnYesHandle != null)
            {
                _btnYesHandle();
            }
            ClearBtnHandle();

            HideByAnim();
        }
        else if (btn == _btnNo)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            if (_btnNoHandle != null)
            {
                _btnNoHandle();
            }
            ClearBtnHandle();

            HideByAnim();
        }
        else if (btn == _btnClose)
        {
            // Close behaves exactly like No and runs the no-handler if one was given.
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            if (_btnNoHandle != null)
            {
                _btnNoHandle();
            }
            ClearBtnHandle();

            HideByAnim();
        }
    }

    private void ClearBtnHandle()
    {
        _btnYesHandle = null;
        _btnNoHandle = null;
    }

    private void HideByAnim()
    {
        _block.blocksRaycasts = true;
        _anim.Play(ANIM_NAME_OUT);
    }

    /// <summary>
    /// The message and handlers are assigned after Show returns, and a null btnNoHandle makes No
    /// and Close just close the window.
    /// </summary>
    public void ShowInfo(string des, OnMakeSureBtnClickHandle btnYesHandle, OnMakeSureBtnClickHandle btnNoHandle = null)
    {
        Show();

        _txtInfo.text = des;
        _btnYesHandle = btnYesHandle;
        _btnNoHandle = btnNoHandle;
    }
}
