/*
 * Runs the in-car HUD panel: Init finds its widgets by path, wires the brake, throttle and gear
 * buttons to the vehicle's CarPhoneInput, and hooks the exit clip's end. AfterShow reads the
 * current CarPhoneInput before enabling the saved steering mode, then subscribes Update, the
 * durability flash and the money and rescue refresh handlers to shared manager events; AfterHide
 * removes those same subscriptions and disables every steering mode. Each frame Update rewrites
 * speed, durability, the rolling money counter and, while rescue is cooling down, its timer. The
 * nested GearSelect forwards gear clicks back to the dialog and highlights P, D or R.
 */
using UnityEngine;
using UnityEngine.UI;
using CitySimulation;

/// <summary>
/// 驾驶面板
/// </summary>
public class ControlDialog : BaseDialog<ControlDialog>
{
    /// <summary>
    /// Multiplier applied to the controller's speed before display: 60 * 60 * 0.001 = 3.6, so a
    /// speed of 10 shows as 36.
    /// </summary>
    private const float SPEED_TO_SHOW_COFF = 60 * 60 * 0.001f;
    /// <summary>
    /// 控制方向盘时，使用的坐标中间点。
    /// </summary>
    private const float STEER_MID_VALUE = 0.5f;
    /// <summary>
    /// 用来计算界面坐标换算成方向盘值的中间参数。
    /// 这里设置为2，是为了让方向盘转向值，在触摸移动到方向盘最大值时，就已经是最大值，
    /// 那么操作方向盘会比较灵活。
    /// 不推荐超过2，越大方向盘操作越不够灵敏
    /// </summary>
    private const float STEER_AXIS_COFF = 2f;
    private const float STEER_RECOVY_TIME = 3f;

    /// <summary>
    /// Signature of the callback run after the exit animation has hidden the panel.
    /// </summary>
    public delegate void OnAnimEventHandle();
    /// <summary>
    /// Raised by ChangeGearSelector only after a gear was passed to a bound CarPhoneInput; with no
    /// input bound it is not raised.
    /// </summary>
    public event GuideEventHandle OnChangeGearEvent;

    #region 动画状态
    /// <summary>
    /// Callback run when the exit clip reaches its end event; every HideByAnim call replaces it,
    /// and the parameterless overload clears it so an earlier callback is not run again.
    /// </summary>
    private OnAnimEventHandle _onHideAnimEndHandle;
    #endregion

    #region 动画名称
    private const string ANIM_NAME_NO_BELT_IN = "UI_Control_Start";
    private const string ANIM_NAME_OUT = "UI_Control_Out";
    private const string ANIM_NAME_HAVE_BELT_IN = "UI_Control_In";
    private const string ANIM_NAME_DRIVING = "UI_Control_Driving";
    #endregion

    private PointerHandleEvent _btnBakeUpDownEvent;

    /// <summary>
    /// 油门按钮。
    /// 由于控制界面使用的是直接代码控制，暂时使用这种方式
    /// </summary>
    private PointerHandleEvent _btnThrottleUpDownEvent;

    /// <summary>
    /// Receives brake, throttle and gear commands; it is re-read from VehicleManager on every
    /// AfterShow, and the brake, throttle and gear handlers skip it when it is null.
    /// </summary>
    private CarPhoneInput _carPhoneInput;
    private GearSelect _gearSelect;
    private Animation _anim;

    private ControlModeLine _controlModeLine;
    private ControlModeEmulation _controlModeEmulation;
    private ControlModeButton _controlModeButton;
    private ControlModeGravity _controlModeGravity;

    private Button _btnPause;
    private Button _btnMainMenu;
    private Button _btnSafety;
    private Button _btnRescue;
    private Text _txtBtnRescure;

    /// <summary>
    /// True while rescue is on cooldown, so that Update rewrites the rescue button's countdown text
    /// every frame.
    /// </summary>
    private bool _isNeedSyncRescueTime;
    private bool _brakeUpEventDontInvoke; // 代码立即刹车，不执行刹车抬起事件
    private bool _guideLockPauseFunction; // 引导情况下禁用暂停游戏功能
    #region UI界面UI
    private Text _txtSpeed;
    private Text _txtSpeedTitle;
    private Text _txtMoney;
    private Text _txtDurable;
    private Image _imgDurable;
    private FlashTxt _durbleFlashTxt;
    /// <summary>
    /// _curMoneyShow is the number on screen, _lerpMoneyStart the value the current roll began
    /// from, and _curMoneyShowLerpTime the seconds since the roll began, used directly as Lerp's t.
    /// </summary>
    private float _curMoneyShow;
    private float _lerpMoneyStart;
    private float _curMoneyShowLerpTime;
    private bool _isLerpMoneyShow;
    #endregion

    private MiniMapSubDialog _miniMapSubDialog;

    public override void Init()
    {
        base.Init();
        // Children are found by fixed path names; if a child is renamed or missing, Find returns
        // null and the GetComponent call throws.
        _btnBakeUpDownEvent = PanelTran.Find("BtnBrake").GetComponent<PointerHandleEvent>();
        _btnThrottleUpDownEvent = PanelTran.Find("BtnGas").GetComponent<PointerHandleEvent>();
        _gearSelect = new GearSelect(PanelTran.Find("GearSelect"));
        _anim = PanelTran.GetComponent<Animation>();
        _btnSafety = PanelTran.Find("BtnSafety").GetComponent<Button>();
        _btnPause = PanelTran.Find("BtnPause").GetComponent<Button>();
        _btnMainMenu = PanelTran.Find("BtnMenu").GetComponent<Button>();
        _btnRescue = PanelTran.Find("BtnRescue").GetComponent<Button>();
        _txtBtnRescure = PanelTran.Find("BtnRescue/TxtInfo").GetComponent<Text>();

        #region UI界面组件查找&初始化
        _txtSpeed = PanelTran.Find("InfoDurable/UISpeed/Txt_Value").GetComponent<Text>();
        _txtSpeedTitle = PanelTran.Find("InfoDurable/UISpeed/Txt_KMH").GetComponent<Text>();
        _txtDurable = PanelTran.Find("InfoDurable/UITitle/TxtValue").GetComponent<Text>();
        _txtMoney = PanelTran.Find("InfoMoney/TxtValue").GetComponent<Text>();
        _imgDurable = PanelTran.Find("InfoDurable/UIProgBar/Bar").GetComponent<Image>();
        _durbleFlashTxt = new FlashTxt(_txtDurable, new Color(0.7254902f, 0.7294118f, 0.7254902f), Color.red, 0.5f);
        #endregion

        #region 组件绑定
        // One binder per steering mode; SwitchControlMode keeps at most one of them enabled.
        _controlModeLine = ControlModeLine.BuidBind(PanelGo);
        _controlModeEmulation = ControlModeEmulation.BuildBind(PanelGo);
        _controlModeButton = ControlModeButton.BuidBind(PanelGo);
        _controlModeGravity = ControlModeGravity.BuildBind(PanelGo);
        #endregion

        _miniMapSubDialog = new MiniMapSubDialog();
        _miniMapSubDialog.BindSubDialog(PanelTran.Find("MiniMapDialog").gameObject);

        #region 绑定事件

        _btnSafety.onClick.AddListener(() => { OnBtnClick(_btnSafety); });
        _btnRescue.onClick.AddListener(() => { OnBtnClick(_btnRescue); });
        _btnBakeUpDownEvent.OnDown += OnBtnBakeDown;
        _btnBakeUpDownEvent.OnUp += OnBtnBakeUp;
        _btnThrottleUpDownEvent.OnDown += OnBtnThrottleDown;
        _btnThrottleUpDownEvent.OnUp += OnBtnThrottleUp;
        _btnPause.onClick.AddListener(() => { OnBtnClick(_btnPause); });
        _btnMainMenu.onClick.AddListener(() => { OnBtnClick(_btnMainMenu); });

        // Registers OnAnimOutEnd at time 1 of the exit clip; this event is what actually hides the
        // panel after HideByAnim plays that clip.
        AnimationEventLoader event_loader = AnimationEventLoader.BuildBind(_anim);
        event_loader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1, OnAnimOutEnd);

        #endregion

        _guideLockPauseFunction = false;
    }


    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        // The entry clip depends on whether the belt was already fastened when the panel is shown.
        if (VehicleManager.Instance.HaveFastenBelt == false)
        {
            _anim.Play(ANIM_NAME_NO_BELT_IN);
        }
        else
        {
            _anim.Play(ANIM_NAME_HAVE_BELT_IN);
        }
    }

    public override void CanvasHideLogic()
    {
        if (_anim != null)
        {
            // Stops any entry or exit clip that is still running when the panel hides.
            _anim.Stop();
        }
        base.CanvasHideLogic();
    }



    public override void AfterShow()
    {
        base.AfterShow();
        _isNeedSyncRescueTime = false;
        _brakeUpEventDontInvoke = false;
        _txtSpeedTitle.text = LanguageManager.Instance.GetValue(1015002);
        _miniMapSubDialog.Show();
        // Must come before SwitchControlMode below, which hands this input to the enabled steering
        // mode.
        _carPhoneInput = VehicleManager.Instance.CarPhoneInput;
        SyncGearBoxShow();
        SwitchControlMode(SaveDataManager.Instance.CurControlMode);
        // Free driving shows the main-menu button and mission driving shows the pause button; any
        // other state leaves both as they were.
        switch(VehicleManager.Instance.CurDriveState)
        {
            case DriveState.Free:
                _btnMainMenu.gameObject.SetActive(true);
                _btnPause.gameObject.SetActive(false);
                break;
            case DriveState.Mission:
                _btnMainMenu.gameObject.SetActive(false);
                _btnPause.gameObject.SetActive(true);
                break;
        }

        #region 金钱和耐久度赋初值
        // The counter starts at the saved amount with no roll running, so the first money change
        // rolls from this value.
        _curMoneyShow = SaveDataManager.Instance.Money;
        _lerpMoneyStart = _curMoneyShow;
        _isLerpMoneyShow = false;
        _txtMoney.text = SaveDataManager.Instance.Money.ToString();
        #endregion

        RefreshRescueServiceShow();
        // Each subscription made here is removed in AfterHide; a handler added here without a
        // matching removal there would stay attached across shows.
        VehicleManager.Instance.OnRescueServiceCoolDownEvent += RefreshRescueServiceShow;
        SaveDataManager.Instance.OnMoneyChangeEvent += RefreshMoneyShow;
        TimerManager.Instance.UpdateDelegateEvent += Update;
        TimerManager.Instance.UpdateDelegateEvent += _durbleFlashTxt.Update;
        if (PlayerPrefsTools.IsHaveShowEvaluationPanel == false)
        {
            PlayerData.Instance.EvaluationPopUp();
        }
    }

    public override void AfterHide()
    {
        base.AfterHide();
        TimerManager.Instance.UpdateDelegateEvent -= Update;
        SaveDataManager.Instance.OnMoneyChangeEvent -= RefreshMoneyShow;
        VehicleManager.Instance.OnRescueServiceCoolDownEvent -= RefreshRescueServiceShow;
        TimerManager.Instance.UpdateDelegateEvent -= _durbleFlashTxt.Update;
        _controlModeLine.DisEnableMode();
        _controlModeEmulation.DisEnableMode();
        _controlModeButton.DisEnableMode();
        _controlModeGravity.DisEnableMode();
        _miniMapSubDialog.Hide();
    }

    public void HideByAnim()
    {
        _onHideAnimEndHandle = null;
        _anim.Play(ANIM_NAME_OUT);
    }

    public void HideByAnim(OnAnimEventHandle onHideAnimEndHandle)
    {
        _onHideAnimEndHandle = onHideAnimEndHandle;
        _anim.Play(ANIM_NAME_OUT);
    }

    public void OnAnimOutEnd()
    {
        // Hides first and then runs the callback, so the callback can show another dialog, such as
        // the main menu, over an already hidden panel.
        Hide();
        if (_onHideAnimEndHandle != null)
        {
            _onHideAnimEndHandle();
        }
    }

    public override void Update()
    {
        base.Update();
        // While the evaluation dialog is visible it is re-ordered every frame, with true passed as
        // isLast.
        if (EvaluationDialog.Instance.IsVisble)
        {
            EvaluationDialog.Instance.SetHierarchy(true);
        }

        _txtSpeed.text = FormatSpeed();
        // Skipped when there is no vehicle impact data, which leaves the last durability values on
        // screen.
        if (VehicleManager.Instance.CurVehicleImpact != null)
        {
            // Example: a percent of 0.853 shows "85.3" and fills the bar to 0.853; at 0 or below,
            // the text starts flashing.
            _txtDurable.text = LanguageManager.Instance.GetValueToFormat(1015001,
                (VehicleManager.Instance.CurVehicleImpact.CurSurplusDruablePercent * 100).ToString("F1"));
            _imgDurable.fillAmount = VehicleManager.Instance.CurVehicleImpact.CurSurplusDruablePercent;
            
            if (VehicleManager.Instance.CurVehicleImpact.CurSurplusDruablePercent <= 0)
            {
                _durbleFlashTxt.OpenFlash();
            }
            else
            {
                _durbleFlashTxt.CloseFlash();
            }
        }
        LerpMoneyShowLogic();
        SyncRescueServiceTime();
    }

    public void OpenDriveControl()
    {
        _anim.Play(ANIM_NAME_DRIVING);
        VehicleManager.Instance.LaunchVehicle();
    }

    /// <summary>
    /// Replaces the input read in AfterShow until the next show; steering modes that are already
    /// enabled keep the input they were given.
    /// </summary>
    public void BindCarPhoneInput(CarPhoneInput carPhoneInput)
    {
        _carPhoneInput = carPhoneInput;
    }

    private void OnBtnBakeDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (_carPhoneInput != null)
        {
            _carPhoneInput.OpenBake();
        }
        // The brake light turns on even when no input is bound.
        VehicleManager.Instance.CurVehicleData.VehicleLight.OpenBrakeLight();
    }

    private void OnBtnBakeUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // After a TryStopBrake, this consumes exactly one pointer-up and clears the flag, so the
        // user's later finger lift does not close the brake and light a second time.
        if( _brakeUpEventDontInvoke == true)
        {
            _brakeUpEventDontInvoke = false;
            return;
        }
        if (_carPhoneInput != null)
        {
            _carPhoneInput.CloseBake();
        }
        VehicleManager.Instance.CurVehicleData.VehicleLight.CloseBrakeLight();
    }

    /// <summary>
    /// 只修改档位显示。其他档位变化功能由RealVehicleControl绑定事件逻辑实现
    /// </summary>
    /// <param name="gearSelector"></param>
    public void ChangeGearSelector(TransmissionGearSelector gearSelector)
    {
        // The gear is passed to the input and the event is raised only when an input is bound; the
        // _gearSelect highlight is left to the caller, as GuideToSelectGearD and GearSelect handle
        // it.
        if (_carPhoneInput != null)
        {
            _carPhoneInput.ChangeGearSelector(gearSelector);
            if( OnChangeGearEvent != null)
            {
                OnChangeGearEvent();
            }
        }
    }

    private void OnBtnThrottleDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if( _carPhoneInput != null)
        {
            _carPhoneInput.OpenThrottle();
        }
    }

    private void OnBtnThrottleUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (_carPhoneInput != null)
        {
            _carPhoneInput.CloseThrottle();
        }
    }

    private void OnBtnClick(Button btn)
    {
        if (btn == _btnPause)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);

            // While a guide locks pausing, the click only shows a message and opens no pause
            // dialog.
            if (_guideLockPauseFunction == true)
            {
                string informStr = LanguageManager.Instance.GetValue(1027001);
                InformDialog.Instance.ShowInformOnly(informStr, false);
                return;
            }

            // Only the two patient-mission types open a pause dialog; for any other type the
            // button just plays its click sound.
            switch (MissionManager.Instance.CurMissionType)
            {
                case MissionType.NormalPickPatientMission:
                    NormalPickPatientPauseDialog.Instance.Show(true);
                    break;                
                case MissionType.EndlessPickPatientMission:
                    EndlessPickPatientPauseDialog.Instance.Show(true);
                    break;
            }

        }
        else if (btn == _btnSafety)
        {
            // Plays the driving clip and launches the vehicle before the belt event is broadcast.
            OpenDriveControl();
            BroadcastMessageManager.Instance.InvokeWearSafyBeltEvent();
        }
        else if ( btn == _btnMainMenu)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            // The main menu is shown from the exit-animation callback, so it appears after this
            // panel has hidden.
            HideByAnim(() => 
            {
                MainMenuDialog.Instance.Show();
            });
        }
        else if ( btn == _btnRescue)
        {
            // During cooldown, a message with the configured delay is shown instead of the
            // confirmation.
            if( VehicleManager.Instance.CanCallResuceService == false)
            {
                string informStr = LanguageManager.Instance.GetValueToFormat(1027006,
                    GameConfig.RESCUE_SERVICE_DELAY.ToString());
                InformDialog.Instance.ShowInformOnly(informStr, false);
                return;
            }
            string message = LanguageManager.Instance.GetValue(1016008);
            // Refreshing right after the rescue lets the button turn gray and start its countdown
            // at once if the rescue begins a cooldown, without waiting for the cooldown event.
            MakeSureDialog.Instance.ShowInfo(message, () =>
            {
                VehicleManager.Instance.RescueCurVehicle();
                RefreshRescueServiceShow();
            }, null);
        }
    }

    /// <summary>
    /// 命令车辆开始抱闸效果。用于解除危险情况的驾驶。有刹车情况下会取消，可以代替用户松开刹车踏板。
    /// </summary>
    public void TryStopBrake()
    {
        // Acts only while the brake is on; setting _brakeUpEventDontInvoke makes the next
        // pointer-up from the brake button be ignored once.
        if (_carPhoneInput != null
            && _carPhoneInput.IsBakeOn == true)
        {
            _carPhoneInput.CloseBake();
            VehicleManager.Instance.CurVehicleData.VehicleLight.CloseBrakeLight();
            _brakeUpEventDontInvoke = true;
        }
    }

    /// <summary>
    /// 同步档位显示
    /// </summary>
    public void SyncGearBoxShow()
    {
        _gearSelect.SetGear(VehicleManager.Instance.CurGearBox.TransmissionGearSelector);
    }

    private void SwitchControlMode( ControlMode controlMode)
    {
        // All four modes are disabled first so that only the chosen one stays on; a mode outside
        // the four cases leaves none enabled.
        _controlModeLine.DisEnableMode();
        _controlModeButton.DisEnableMode();
        _controlModeEmulation.DisEnableMode();
        _controlModeGravity.DisEnableMode();

        switch (controlMode)
        {
            case ControlMode.LineSteer:
                _controlModeLine.EnableMode(_carPhoneInput);
                break;
            case ControlMode.ButtonSteer:
                _controlModeButton.EnableMode(_carPhoneInput);
                break;
            case ControlMode.EmulationSteer:
                _controlModeEmulation.EnableMode(_carPhoneInput);
                break;
            case ControlMode.GravitySensor:
                _controlModeGravity.EnableMode(_carPhoneInput);
                break;
        }
    }

    /// <summary>
    /// 获得速度字符串显示
    /// </summary>
    /// <returns></returns>
    private string FormatSpeed()
    {
        // Abs keeps reverse speed positive and F0 rounds to a whole number; for example, a speed
        // of -5.2 gives -18.72, which shows as "19".
        return Mathf.Abs(VehicleManager.Instance.CurVehicleController.speed * SPEED_TO_SHOW_COFF).ToString("F0");
    }

    /// <summary>
    /// 金钱数字滚动逻辑
    /// </summary>
    private void LerpMoneyShowLogic()
    {
        if (_isLerpMoneyShow)
        {
            // The elapsed time is used as Lerp's t, which Mathf.Lerp clamps to 0..1, so each roll
            // lasts one second; rolling from 100 to 200, the display shows 150 after 0.5 s.
            _curMoneyShowLerpTime += Time.deltaTime;
            _curMoneyShow = (int)Mathf.Lerp(_lerpMoneyStart, SaveDataManager.Instance.Money, _curMoneyShowLerpTime);
            // The roll ends once t reaches 1 and the display equals the saved money; until then
            // the int cast drops fractions, so 157.9 shows as 157.
            if (_curMoneyShow == SaveDataManager.Instance.Money)
            {
                _lerpMoneyStart = _curMoneyShow;
                _isLerpMoneyShow = false;
            }
            _txtMoney.text = _curMoneyShow.ToString();
        }
    }

    private void RefreshMoneyShow()
    {
        _curMoneyShowLerpTime = 0;
        _isLerpMoneyShow = true;
        // A change during a roll restarts it from the value on screen: rolling from 100 to 200 and
        // at 150 when money becomes 300, the next roll runs from 150 to 300 over a new second.
        if (_curMoneyShow != _lerpMoneyStart)
        {
            _lerpMoneyStart = _curMoneyShow;
        }
    }

    private void RefreshRescueServiceShow()
    {
        // When rescue is available, the button is white with a fixed label; otherwise it turns
        // gray and the flag hands the label to SyncRescueServiceTime every frame.
        if ( VehicleManager.Instance.CanCallResuceService == true)
        {
            _btnRescue.image.color = Color.white;
            _txtBtnRescure.text = LanguageManager.Instance.GetValue( 1015003);
            _isNeedSyncRescueTime = false;
        }
        else
        {
            _btnRescue.image.color = Color.gray;
            _isNeedSyncRescueTime = true;
        }
    }

    /// <summary>
    /// 如果需要，同步救援时间
    /// </summary>
    private void SyncRescueServiceTime()
    {
        if (_isNeedSyncRescueTime == true)
        {
            _txtBtnRescure.text = FormatRescueServiceTime();
        }
    }

    /// <summary>
    /// 格式化救援按钮的计数器时间
    /// </summary>
    /// <returns></returns>
    private string FormatRescueServiceTime()
    {
        // Fractional seconds are truncated, and both parts are zero-padded below 10; for example,
        // 125.7 gives 2 minutes and 5 seconds, shown as "02:05".
        int totalSecond = (int)VehicleManager.Instance.ResuceServiceWaitTime;
        int minute = totalSecond / 60;
        int second = totalSecond % 60;
        return string.Format("{0}:{1}", minute < 10 ? "0" + minute : minute.ToString(), second < 10 ? "0" + second : second.ToString());
    }

    /// <summary>
    /// 用于引导逻辑直接执行结束引导逻辑打开主菜单
    /// </summary>
    public void GuideOpenMainmenu()
    {
        // Same as the main-menu button, but it also signals the guide once the menu has been
        // shown.
        HideByAnim(() =>
        {
            MainMenuDialog.Instance.Show();
            GuideEventManager.Instance.InvokeAfterShowMainMenuEvent();
        });
    }

    public void SetGuideLockPauseFuncation(bool isLock)
    {
        _guideLockPauseFunction = isLock;
    }

    public void GuideToSelectGearD()
    {
        // ChangeGearSelector leaves the highlight untouched, so SetGear follows it to show D.
        ControlDialog.Instance.ChangeGearSelector(TransmissionGearSelector.D);
        _gearSelect.SetGear(TransmissionGearSelector.D);
    }


    /// <summary>
    /// P/D/R selector inside the panel; a click is forwarded to
    /// ControlDialog.Instance.ChangeGearSelector and then the matching Select child is shown.
    /// </summary>
    public class GearSelect
    {
        private Transform _rootTran;
        private GameObject _rootGo;


        private Button _btnGearP;
        private Button _btnGearD;
        private Button _btnGearR;

        private GameObject _selectGearP;
        private GameObject _selectGearD;
        private GameObject _selectGearR;

        private TransmissionGearSelector _curGearSelector;

        public GearSelect(Transform rootTran)
        {
            _rootTran = rootTran;
            Init();
        }

        public TransmissionGearSelector CurChooseGearSelector
        {
            get { return _curGearSelector; }
        }

        public void Init()
        {
            _rootGo = _rootTran.gameObject;
            _btnGearP = _rootTran.Find("GearP").GetComponent<Button>();
            _btnGearD = _rootTran.Find("GearD").GetComponent<Button>();
            _btnGearR = _rootTran.Find("GearR").GetComponent<Button>();

            _selectGearP = _rootTran.Find("GearP/Select").gameObject;
            _selectGearD = _rootTran.Find("GearD/Select").gameObject;
            _selectGearR = _rootTran.Find("GearR/Select").gameObject;

            // The selector starts at P, but the highlight is not refreshed until SetGear,
            // EnableSelectGear or a click.
            _curGearSelector = TransmissionGearSelector.P;

            _btnGearP.onClick.AddListener(() => { OnBtnClick(_btnGearP); });
            _btnGearD.onClick.AddListener(() => { OnBtnClick(_btnGearD); });
            _btnGearR.onClick.AddListener(() => { OnBtnClick(_btnGearR); });
        }

        private void OnBtnClick(Button btn)
        {
            if ( btn == _btnGearP)
            {
                // The highlight moves even when the dialog has no input bound and so ignores the
                // gear.
                ControlDialog.Instance.ChangeGearSelector(TransmissionGearSelector.P);
                _curGearSelector = TransmissionGearSelector.P;
                RefreshGeatShow();
            }
            else if ( btn == _btnGearD)
            {
                ControlDialog.Instance.ChangeGearSelector(TransmissionGearSelector.D);
                _curGearSelector = TransmissionGearSelector.D;
                RefreshGeatShow();
            }
            else if ( btn == _btnGearR)
            {
                ControlDialog.Instance.ChangeGearSelector(TransmissionGearSelector.R);
                _curGearSelector = TransmissionGearSelector.R;
                RefreshGeatShow();
            }
        }

        private void RefreshGeatShow()
        {
            // Exactly one Select child is active for P, D or R; any other selector leaves the
            // highlight unchanged.
            switch (_curGearSelector)
            {
                case TransmissionGearSelector.P:
                    _selectGearP.SetActive(true);
                    _selectGearD.SetActive(false);
                    _selectGearR.SetActive(false);
                    break;
                case TransmissionGearSelector.D:
                    _selectGearP.SetActive(false);
                    _selectGearD.SetActive(true);
                    _selectGearR.SetActive(false);
                    break;
                case TransmissionGearSelector.R:
                    _selectGearP.SetActive(false);
                    _selectGearD.SetActive(false);
                    _selectGearR.SetActive(true);
                    break;
            }
        }

        public void EnableSelectGear(TransmissionGearSelector curGearSelector)
        {
            // Unlike SetGear, this also shows the selector root, which DisEnableSelectGear hides
            // again.
            _rootGo.SetActive(true);
            _curGearSelector = curGearSelector;
            RefreshGeatShow();
        }

        public void DisEnableSelectGear()
        {
            _rootGo.SetActive(false);
        }

        public void SetGear( TransmissionGearSelector selectGear)
        {
            _curGearSelector = selectGear;
            RefreshGeatShow();
        }
    }

}
