/*
 * Shows a paged explanation window with a title, picture, text and one button, where each page is
 * a GuideExplainContent that may name a next page by id. ShowGuideExplain stores the content and
 * an optional end callback. It then either opens the window, with the page filled in by AfterShow,
 * or plays a page-change clip whose midpoint event swaps the text. On the last page the button
 * plays the closing clip, whose end event hides the dialog, and fires the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using CitySimulation;

public class GuideExplainDialog : BaseDialog<GuideExplainDialog>
{
    public delegate void OnGuideExplainEndHandle();

    private OnGuideExplainEndHandle _onGuideExplainEndHandle;
    
    private const string ANIM_NAME_IN = "UI_Window_In";
    private const string ANIM_NAME_OUT = "UI_Window_Out";
    private const string ANIM_NAME_CHANGE_GUIDE_EXPLAIN = "ChangeGuideExplain";

    private Text _txtTitle;

    private Image _imgGuide;

    private Text _txtExplain;

    private Text _txtBtnOk;

    private MultiImageButton _btnOk;

    private Animation _anim;
    private Animation _animChangeExplain;

    private GuideExplainContent _curContent;
    private CanvasGroup _explainInfoCanvasGroup;

    public override void Init()
    {
        base.Init();
        _txtTitle = PanelTran.Find("Window/Title/TxtTitle").GetComponent<Text>();
        _imgGuide = PanelTran.Find("Window/ExplainInfo/ImgGuide").GetComponent<Image>();
        _txtExplain = PanelTran.Find("Window/ExplainInfo/TxtContent").GetComponent<Text>();
        _txtBtnOk = PanelTran.Find("Window/ExplainInfo/BtnOk/TxtBtn").GetComponent<Text>();
    
        _btnOk = PanelTran.Find("Window/ExplainInfo/BtnOk").GetComponent<MultiImageButton>();

        _explainInfoCanvasGroup = PanelTran.Find("Window/ExplainInfo").GetComponent<CanvasGroup>();
        _anim = PanelTran.GetComponent<Animation>();
        _animChangeExplain = PanelTran.Find("Window/ExplainInfo").GetComponent<Animation>();

        _btnOk.onClick.AddListener(()=>{
			OnBtnClick(_btnOk);   
        });

        // Animation events drive the state changes. The end of the out clip calls Hide, and the
        // event registered at 0.5 on the page-change clip calls OnAnimChangeExplainMid to swap
        // content while the clip is playing.
        AnimationEventLoader animEventLoader = AnimationEventLoader.BuildBind(_anim);
        animEventLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1.0f, Hide);
        AnimationEventLoader animChangeExplainEventLoader = AnimationEventLoader.BuildBind(_animChangeExplain);
        animChangeExplainEventLoader.AddAnimationEvent(_animChangeExplain.GetClip(ANIM_NAME_CHANGE_GUIDE_EXPLAIN), 0.5f, OnAnimChangeExplainMid);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        _anim.Play(ANIM_NAME_IN);
    }

    /// <summary>
    /// Both animations are stopped before the base hide logic runs, so neither clip keeps playing
    /// on the hidden window.
    /// </summary>
    public override void CanvasHideLogic()
    {
        if (_anim != null)
        {
            _anim.Stop();
        }
        if (_animChangeExplain != null)
        {
            _animChangeExplain.Stop();
        }
        base.CanvasHideLogic();
    }

    public override void AfterShow()
    {
        base.AfterShow();
        _txtTitle.text = LanguageManager.Instance.GetValue(1023001);
        // The button is made clickable again on every show. A hide during the page-change clip,
        // before its midpoint event, would otherwise leave it disabled.
        _explainInfoCanvasGroup.alpha = 1.0f;
        _btnOk.interactable = true;
        if (_curContent != null)
        {
            ShowExplainInfo();
        }
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (_btnOk)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick, 0.0f);
            // With a next page, the content is looked up by NextGuideExplainId and shown through
            // the change animation; otherwise the window closes.
            if (_curContent != null && _curContent.HaveNext)
            {
                GuideExplainContent nextContent = UtilsTools.FindGuideExplainContent(_curContent.NextGuideExplainId);
                ShowNextGuideExplain(nextContent);
            }
            else
            {
                HideByAnim();
                if (_onGuideExplainEndHandle != null)
                {
                    _onGuideExplainEndHandle();
                    // The camera is refocused on the current car only when an end callback was
                    // supplied, and only after that callback has run.
                    BaseSinglton<CameraManager>.Instance.Projector_CameraFollow.ChangeTarget(BaseSinglton<VehicleManager>.Instance.CurrentCar);
                }
                // Clearing the handle means it fires at most once per ShowGuideExplain call.
                _onGuideExplainEndHandle = null;
            }
        }
    }

    private void HideByAnim()
    {
        if (IsVisble)
        {
            _anim.Play(ANIM_NAME_OUT);
        }
    }

    private void OnAnimChangeExplainMid()
    {
        if (_curContent != null)
        {
            ShowExplainInfo();
        }
        if (!_btnOk.interactable)
        {
            _btnOk.interactable = true;
        }
    }

	public void ShowGuideExplain(GuideExplainContent content, OnGuideExplainEndHandle onGuideExplainEndHandle = null)
    {
        _curContent = content;
        _onGuideExplainEndHandle = onGuideExplainEndHandle;
        // If the window is already open, the new content goes through the change animation instead
        // of reopening; when closed, the content is displayed by AfterShow once the window shows.
        if (_isVisible)
        {
            ShowNextGuideExplain(_curContent);
        }
        else
        {
            Show(true, 0);
        }
    }

    private void ShowNextGuideExplain(GuideExplainContent nextContent)
    {
        _curContent = nextContent;
        // _curContent is set before the clip starts, so the midpoint event shows this page. The
        // button stays disabled until then, so a second click cannot start another change.
        _animChangeExplain.Play(ANIM_NAME_CHANGE_GUIDE_EXPLAIN);
        _btnOk.interactable = false;
    }

    private void ShowExplainInfo()
    {
        _txtExplain.text = _curContent.ExplainTxt;
        _imgGuide.sprite = UtilsTools.LoadSprite(_curContent.ImagePath);
        // The button label is picked by HaveNext: one localized string for a page that has a
        // following page, another for the last page.
        if (_curContent.HaveNext)
        {
           _txtBtnOk.text = LanguageManager.Instance.GetValue(1023002);
        }
        else
        {
            _txtBtnOk.text = LanguageManager.Instance.GetValue(1023003);
        }
    }
}
