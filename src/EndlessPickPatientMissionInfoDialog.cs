/*
 * Shows the remaining time and the score of an endless patient mission. AfterShow reads the
 * mission's score and subscribes to its score event without a null check, so the mission has to be
 * bound first, as ShowBindMission does before calling Show. Update, driven by the TimerManager
 * subscription made in AfterShow, rewrites the countdown text and both progress bars every frame
 * and flashes the text once the countdown reaches 30 or less. The exit clip's end event hides the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 无限模式下目标信息面板
/// </summary>
public class EndlessPickPatientMissionInfoDialog : BaseDialog<EndlessPickPatientMissionInfoDialog>
{
    private const float FLASH_TIME = 0.5f;
    private static Color FlashTimeColorPrimitive = new Color(0.7254902f, 0.7254902f, 0.7254902f);
    private static Color FlashTimeColorChange = Color.red;
    private const int CHECK_FLASH_TIME = 30;

    #region 动画名称
    private const string ANIM_NAME_IN = "UI_ModeInfo_In";
    private const string ANIM_NAME_OUT = "UI_ModeInfo_Out";
    #endregion

    private Text _txtCountDown;
    private Animation _anim;
    private EndlessPickPatientMission _mission;
    private FlashTxt _flashTxtCountDown;

    private Image _imgBarleft;
    private Image _imgBarRight;

    private Text _txtScoreTitle;
    private Text _txtScore;


    public override void Init()
    {
        base.Init();
        _txtCountDown = PanelTran.Find("InfoTime/UITitle/TxtTime").GetComponent<Text>();
        _flashTxtCountDown = new FlashTxt(_txtCountDown, FlashTimeColorPrimitive, FlashTimeColorChange, FLASH_TIME);
        _imgBarleft = PanelTran.Find("InfoTime/UIProgBar/BarLeft").GetComponent<Image>();
        _imgBarRight = PanelTran.Find("InfoTime/UIProgBar/BarRight").GetComponent<Image>();

        _txtScoreTitle = PanelTran.Find("InfoTarget/TxtScoreTitle").GetComponent<Text>();
        _txtScore = PanelTran.Find("InfoTarget/TxtScore").GetComponent<Text>();

        _anim = PanelTran.GetComponent<Animation>();
        AnimationEventLoader event_loader = AnimationEventLoader.BuildBind(_anim);
        // Playing the exit clip hides the panel when the clip reaches time 1.
        event_loader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1, Hide);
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
            _anim.Stop();
        }
        base.CanvasHideLogic();
    }

    

    public override void AfterShow()
    {
        base.AfterShow();
        _txtScoreTitle.text = LanguageManager.Instance.GetValue(1019002);
        RefreshScore();
        _mission.OnScoreChangeEvent += RefreshScore;
        TimerManager.Instance.UpdateDelegateEvent += Update;
        TimerManager.Instance.UpdateDelegateEvent += _flashTxtCountDown.Update;
    }

    public override void AfterHide()
    {
        base.AfterHide();
        // Unlike AfterShow, this checks for null, so the panel can hide even when no mission was
        // bound.
        if (_mission != null)
        {
            _mission.OnScoreChangeEvent -= RefreshScore;
        }
        TimerManager.Instance.UpdateDelegateEvent -= Update;
        TimerManager.Instance.UpdateDelegateEvent -= _flashTxtCountDown.Update;
    }

    public override void Update()
    {
        base.Update();
        RefreshTimeInfo();
    }

    private void RefreshTimeInfo()
    {
        if( _mission != null)
        {
            _txtCountDown.text = LanguageManager.Instance.GetValueToFormat(1019001, _mission.CountDown.ToString("F1"));
            // At 30 or less the text flashes; above 30 the flashing stops.
            if (_mission.CountDown <= CHECK_FLASH_TIME)
            {
                _flashTxtCountDown.OpenFlash();
            }
            else
            {
                _flashTxtCountDown.CloseFlash();
            }
            // Both bars show the same remaining fraction; for example, 45 left of 90 fills each
            // bar to 0.5.
            float fillAmount = _mission.CountDown / _mission.CountDownUpperLimit;
            _imgBarleft.fillAmount = fillAmount;
            _imgBarRight.fillAmount = fillAmount;
        }
    }

    private void RefreshScore()
    {
        _txtScore.text = _mission.Score.ToString();
    }

    public void ShowBindMission( EndlessPickPatientMission mission)
    {
        _mission = mission;
        Show();
    }

}
