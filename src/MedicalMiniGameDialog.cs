/*
 * Runs the medical treatment mini game overlay. StartMiniGame stores the config and completion
 * callback, shows the dialog and starts the effect. The end of the in-animation starts the
 * treatment, and the yellow and blue buttons feed spot checks to MedicalMiniGame. When the mini
 * game reports completion, the dialog calls back, plays its out clip and is hidden by that clip's
 * end event; AfterHide then stops the sound, the effect and the mini game.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MedicalMiniGameDialog : BaseDialog<MedicalMiniGameDialog>
{
    public delegate void OnMiniGameCompleteHandle();

    public delegate void AnimEventHandle();

    private const string ANIM_NAME_IN = "UI_Medical_In";
    private const string ANIM_NAME_OUT = "UI_Medical_Out";
    private const string MINI_GAME_IN = "UI_Medical_MiniGame_In";
    private const string MINI_GAME_OUT = "UI_Medical_MiniGame_Out";

    private OnMiniGameCompleteHandle _miniGameCompleteHandle;

    /// <summary>
    /// One-shot callbacks for the mini-game sub-animations, replaced on each PlayMiniGameIn or
    /// PlayMiniGameOut call.
    /// </summary>
    private AnimEventHandle _onMiniGameInEndHandle;
    private AnimEventHandle _onMiniGameOutEndHandle;

    private Button _btnYellow;
    private Button _btnBlue;
    private Animation _anim;
    private Button _btnPause;

    private Text _txtState;

    private Text _txtProcTips;
    private Image _imgProc;

    private PointerHandleEvent _btnYellowPointerHandle;
    private PointerHandleEvent _btnBluePointerHandle;

    private MedicalMiniGame _miniGame;

    private MedicalMiniGameConfigContent _configContent;

    private ParticleSystem _fxMedical;

    /// <summary>
    /// When true, the pause button shows a notice instead of opening a pause dialog; it is set
    /// through SetGuideLockPause.
    /// </summary>
    private bool _guideLockPause;

    public MedicalMiniGameDialog()
    {
        _guideLockPause = false;
    }

    public override void Init()
    {
        base.Init();

        _btnYellow = PanelTran.Find("BtnYellow").GetComponent<Button>();
        _btnBlue = PanelTran.Find("BtnBlue").GetComponent<Button>();
        _anim = PanelTran.GetComponent<Animation>();
        _btnPause = PanelTran.Find("BthPause").GetComponent<Button>();

        _txtState = PanelTran.Find("TxtState").GetComponent<Text>();

        _txtProcTips = PanelTran.Find("InfoMedical/TxtProcTips").GetComponent<Text>();
        _imgProc = PanelTran.Find("InfoMedical/UIProgBar/Bar").GetComponent<Image>();

        _btnYellowPointerHandle = PanelTran.Find("BtnYellow").GetComponent<PointerHandleEvent>();
        _btnBluePointerHandle = PanelTran.Find("BtnBlue").GetComponent<PointerHandleEvent>();

        _miniGame = MedicalMiniGame.BuildBind(PanelTran.Find("MiniGame").gameObject);

        _fxMedical = PanelTran.Find("EffectPos/EffectMedical").GetComponent<ParticleSystem>();

        // The coloured buttons react on pointer-down through PointerHandleEvent instead of
        // onClick, so a spot is checked when pressed, not when released.
        _btnYellowPointerHandle.OnDown += OnBtnYellowDown;
        _btnBluePointerHandle.OnDown += OnBtnBlueDown;

        _btnPause.onClick.AddListener(() =>
        {
            OnBtnClick(_btnPause);
        });

        // Clip events drive the flow: the in-clip start and end set the state text and start the
        // treatment. The out-clip start changes the text and its end calls Hide, and the two
        // mini-game clips run the stored callbacks.
        AnimationEventLoader animEventLoader = AnimationEventLoader.BuildBind(_anim);
        animEventLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_IN), 0f, OnAnimInStart);
        animEventLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_IN), 1f, OnAnimInEnd);
        animEventLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 0f, OnAnimHideStart);
        animEventLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1.0f, Hide);
        animEventLoader.AddAnimationEvent(_anim.GetClip(MINI_GAME_IN), 1f, OnAnimMiniGameInEndHandle);
        animEventLoader.AddAnimationEvent(_anim.GetClip(MINI_GAME_OUT), 1f, OnAnimMiniGameOutEndHandle);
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

        UISounds.Instance.PlaySound(UISounds.UISoundType.MedicalMiniGame);

        // The progress text and bar are reset on each show, so a new session starts at 0 until
        // Update sees treatment running.
        _txtState.text = LanguageManager.Instance.GetValue(1013003);

        _txtProcTips.text = string.Empty;
        _imgProc.fillAmount = 0f;

        // The current vehicle is put into gear P while the mini game is on screen.
        BaseSinglton<CitySimulation.VehicleManager>.Instance.StopCurVehicleToGearP();

        TimerManager.Instance.UpdateDelegateEvent += Update;
    }

    public override void AfterHide()
    {
        base.AfterHide();

        UISounds.Instance.StopSound(UISounds.UISoundType.MedicalMiniGame);

        _fxMedical.Stop();

        // BreakOff stops any treatment still in progress when the dialog hides, including hides by
        // BreakeOffThreatment.
        _miniGame.BreakOff();

        TimerManager.Instance.UpdateDelegateEvent -= Update;
    }

    public override void Update()
    {
        base.Update();

        if (_miniGame.IsOpenthreatment)
        {
            // Progress is shown as a percentage with one decimal, for example 0.425 becomes
            // "42.5", and the same fraction fills the bar.
            _txtProcTips.text = LanguageManager.Instance.GetValueToFormat(1013005, (100 * _miniGame.ThreatmentProc).ToString("F1"));
            _imgProc.fillAmount = _miniGame.ThreatmentProc;
        }
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);

        if (btn == _btnPause)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);

            if (_guideLockPause)
            {
                string informStr = LanguageManager.Instance.GetValue(1027002);
                BaseDialog<InformDialog>.Instance.ShowInformOnly(informStr, false);
                return;
            }

            // Chooses the pause dialog by mission type; for any other mission type the pause
            // button does nothing beyond its sound.
            switch (BaseSinglton<MissionManager>.Instance.CurMissionType)
            {
                case MissionType.EndlessPickPatientMission:
                    BaseDialog<EndlessPickPatientPauseDialog>.Instance.Show(true);
                    break;

                case MissionType.NormalPickPatientMission:
                    BaseDialog<NormalPickPatientPauseDialog>.Instance.Show(true);
                    break;
            }
        }
    }

    private void OnAnimInStart()
    {
        _txtState.text = LanguageManager.Instance.GetValue(1013003);
    }

    private void OnAnimInEnd()
    {
        // Without a config from StartMiniGame the in-animation ends without starting treatment.
        if (_configContent == null)
        {
            return;
        }

        _miniGame.StartTreatment(_configContent, OnCompleteThreatment);
    }

    private void OnAnimHideStart()
    {
        _txtState.text = LanguageManager.Instance.GetValue(1013004);
    }

    private void OnAnimMiniGameInEndHandle()
    {
        if (_onMiniGameInEndHandle != null)
        {
            _onMiniGameInEndHandle();
        }
    }

    private void OnAnimMiniGameOutEndHandle()
    {
        if (_onMiniGameOutEndHandle != null)
        {
            _onMiniGameOutEndHandle();
        }
    }

    public void PlayMiniGameIn(AnimEventHandle onAnimEndHandle)
    {
        // Ignored while the dialog is hidden, and the callback is then neither stored nor called.
        if (!_isVisible)
        {
            return;
        }

        _onMiniGameInEndHandle = onAnimEndHandle;
        if (_anim != null)
        {
            _anim.Play(MINI_GAME_IN);
        }
    }

    public void PlayMiniGameOut(AnimEventHandle onAnimEndHandle)
    {
        if (!_isVisible)
        {
            return;
        }

        _onMiniGameOutEndHandle = onAnimEndHandle;
        if (_anim != null)
        {
            _anim.Play(MINI_GAME_OUT);
        }
    }

    #region Config

    private void OnBtnYellowDown(PointerEventData eventData)
    {
        _miniGame.CheckSpot(MedicalGameSpot.SpotType.Yellow);
    }

    private void OnBtnBlueDown(PointerEventData eventData)
    {
        _miniGame.CheckSpot(MedicalGameSpot.SpotType.Blue);
    }

    /// <summary>
    /// Passed to StartTreatment as the completion callback; it only acts when the mini game
    /// confirms completion. The out clip's end event then hides the dialog.
    /// </summary>
    public void OnCompleteThreatment()
    {
        if (_miniGame.IsCompletteThreatment)
        {
            if (_miniGameCompleteHandle != null)
            {
                _miniGameCompleteHandle();
            }
            _anim.Play(ANIM_NAME_OUT);

            BaseSinglton<GuideEventManager>.Instance.InvokeAfterMiniGameCompleteHandle();
        }
    }

    /// <summary>
    /// Config and callback are stored before Show, so the in-animation end event finds them. If the
    /// dialog is already visible, the in-animation is not replayed and the treatment is not
    /// restarted here.
    /// </summary>
    public void StartMiniGame(MedicalMiniGameConfigContent content, OnMiniGameCompleteHandle completeHandle)
    {
        _configContent = content;
        _miniGameCompleteHandle = completeHandle;

        if (!_isVisible)
        {
            Show();
        }

        _fxMedical.Play();
    }

    /// <summary>
    /// Closes the dialog at once without the out animation, and AfterHide then breaks off the mini
    /// game.
    /// </summary>
    public void BreakeOffThreatment()
    {
        if (IsVisble)
        {
            Hide();
        }
    }

    public void SetGuideLockPause(bool isLock)
    {
        _guideLockPause = isLock;
    }

    #endregion Config
}
