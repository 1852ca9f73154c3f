/*
 * Shows a rating prompt with slide-in and slide-out animations. Pressing evaluate adds the reward
 * money and announces it through InformDialog; either button then blocks further clicks and plays
 * the out animation, and an animation event set up in Init calls Hide at time 1.0 of that clip, so
 * the dialog closes only after it slides out.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks the player to rate the game; rating pays GameConfig.EVALUTION_AWARD_MONEY.
/// </summary>
public class EvaluationDialog : BaseDialog<EvaluationDialog>
{
    private const string ANIM_NAME_IN = "UI_Window_In";
    private const string ANIM_NAME_OUT = "UI_Window_Out";

    private Text _txtTitle;
    private Text _txtContent;
    private Text _txtBtnEvaluate;
    private MultiImageButton _btnEvaluate;
    private Button _btnClose;
    private Animation _anim;

    public override void Init()
    {
        base.Init();
        _txtTitle = PanelTran.Find("Window/Title/TxtTitle").GetComponent<Text>();
        _txtContent = PanelTran.Find("Window/TxtContent").GetComponent<Text>();
        _txtBtnEvaluate = PanelTran.Find("Window/BtnEvaluate/TxtBtn").GetComponent<Text>();
        _btnEvaluate = PanelTran.Find("Window/BtnEvaluate").GetComponent<MultiImageButton>();
        _btnClose = PanelTran.Find("Window/BtnClose").GetComponent<Button>();
        _anim = PanelTran.GetComponent<Animation>();

        _btnEvaluate.onClick.AddListener(() => { OnBtnClick(_btnEvaluate); });
        _btnClose.onClick.AddListener(() => { OnBtnClick(_btnClose); });

        AnimationEventLoader animEventLoader = AnimationEventLoader.BuildBind(_anim);
        animEventLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1.0f, Hide);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        _anim.Play(ANIM_NAME_IN);
    }

    public override void CanvasHideLogic()
    {
        if (_anim != null)
        {
            // Any clip still playing is stopped before the panel is hidden; _anim is checked
            // because only Init sets it.
            _anim.Stop();
        }
        base.CanvasHideLogic();
    }

    public override void AfterShow()
    {
        base.AfterShow();
        _txtTitle.text = LanguageManager.Instance.GetValue(1028001);
        // The texts are set on every show, so they follow the current language and the reward
        // amount.
        _txtContent.text = LanguageManager.Instance.GetValueToFormat(1028002, GameConfig.EVALUTION_AWARD_MONEY.ToString());
        _txtBtnEvaluate.text = LanguageManager.Instance.GetValue(1028003);
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
        if (btn == _btnEvaluate)
        {
            SaveDataManager.Instance.AddMoney(GameConfig.EVALUTION_AWARD_MONEY);
            // Passing true makes InformDialog show the notice in its good-news colour.
            BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValueToFormat(8002001, GameConfig.EVALUTION_AWARD_MONEY.ToString()), true);
        }
        // No second click while the window slides out.
        _canvasGroup.blocksRaycasts = false;
        _anim.Play(ANIM_NAME_OUT);
    }
}
