/*
 * Lets the player edit sound, language, control mode and traffic flow, and commits them only when
 * Save is pressed. AfterShow loads the current values into _soundIsOn, _curLanguageType,
 * _curControlMode and the slider, then refreshes each part of the view. Clicks and slider moves
 * change only this view until RefreshBtnClick writes the changed values back. A language change
 * hides all dialogs, switches language and opens ControlDialog, while any other save closes
 * through the out animation. Subscribers to OnTrafficFlowSettingChangeEvent are told when a
 * changed traffic value is saved.
 */
using UnityEngine.UI;
using UnityEngine;
/// <summary>
/// 设置界面
/// </summary>
public class SettingDialog : BaseDialog<SettingDialog>
{
    //动画片段类型定义
    private const string ANIM_NAME_IN = "UI_Window_In";
    private const string ANIM_NAME_OUT = "UI_Window_Out";


    /// 交通流量常规化定量

    private const float TRAFFIC_FLOW_FEW = 0.2f;
    private const float TRAFFIC_FLOW_LESS = 0.4f;
    private const float TRAFFIC_FLOW_GENEERAL = 0.6f;
    private const float TRAFFIC_FLOW_MORE = 0.8f;

    //标题
    private Text _txtTitle;
    private Text _txtSoundTitle;
    private Text _txtLanguageChooseTitle;
    private Text _txtControlModeTitle;
    private Text _txtTips;

    //控件对象集合
    private MultiImageButton _btnSound;
    private Text _txtBtnSound;
    private Text _txtSoundOn;
    private Text _txtSoundOff;
    private Toggle _togChinese;
    private Toggle _togEnglish;
    private Toggle _togControlModeEmulation;
    private Toggle _togControlModeLine;
    private Toggle _togControlModeButton;
    private Toggle _togControlModeGravity;

    /// 按钮对象集合
    private MultiImageButton _btnAboutUs;
    private MultiImageButton _btnRedeem;
    private MultiImageButton _btnRedeemCenter;
    private MultiImageButton _btnSave;
    private MultiImageButton _btnSaveCenter;

    private Text _txtBtnAboutUs;
    private Text _txtBtnRedeem;
    private Text _txtBtnSave;
    private Text _txtBtnRedeemCenter;
    private Text _txtBtnSaveCenter;




    private Button _btnClose;

    private Animation _anim;

    //交通流量控件
    /// <summary>
    /// 滑动条
    /// </summary>
    private Slider _silderTrafficFlow;
    //滑动条标题信息
    private Text _txtTrafficFlow;
    //滑动条交通流量描述
    private Text _txtTrafficFlowLevel;

  




    //记录本地的值
    private bool _soundIsOn = false;//音效开关
    /// <summary>
    /// Language and control mode as read on show. RefreshBtnClick compares against them to detect a
    /// change, and _curControlMode is updated after a control-mode save.
    /// </summary>
    private LanguageType _curLanguageType;//语言类型
    private ControlMode _curControlMode;//控制方式


    //关闭字体样式
    private static Color SOUND_ON_COLOR = Color.white;
    private static Color SOUND_OFF_COLOR = new Color(1f, 1f, 1f, 0.3921569f);//100/255

    #region 委托与事件

    /// <summary>
    /// 交通流量设置修改回调事件
    /// </summary>
    public event OnTrafficFlowSettingChangeEventHandle OnTrafficFlowSettingChangeEvent;

    /// <summary>
    /// 交通流量设置修改回调事件代理
    /// </summary>
    public delegate void OnTrafficFlowSettingChangeEventHandle();

    #endregion


    /// <summary>
    /// 控件初始化
    /// </summary>
    public override void Init()
    {
        base.Init();

        _txtTitle = PanelTran.Find("Window/Title/TxtTitle").GetComponent<Text>();
        _txtSoundTitle = PanelTran.Find("Window/SettingMusic/TxtInfo").GetComponent<Text>();
        _txtLanguageChooseTitle = PanelTran.Find("Window/SettingLanguage/TxtInfo").GetComponent<Text>();
        _txtControlModeTitle = PanelTran.Find("Window/SettingControl/TxtInfo").GetComponent<Text>();
        _txtTips = PanelTran.Find("Window/TxtInfo").GetComponent<Text>();


        _btnSound = PanelTran.Find("Window/SettingMusic/BtnMusic").GetComponent<MultiImageButton>();
        _txtBtnSound = PanelTran.Find("Window/SettingMusic/BtnMusic/TxtBtn").GetComponent<Text>();
        _txtSoundOn = PanelTran.Find("Window/SettingMusic/BtnMusic/Switch/TxtON").GetComponent<Text>();
        _txtSoundOff = PanelTran.Find("Window/SettingMusic/BtnMusic/Switch/TxtOFF").GetComponent<Text>();
        _togChinese = PanelTran.Find("Window/SettingLanguage/BtnCN").GetComponent<Toggle>();
        _togEnglish = PanelTran.Find("Window/SettingLanguage/BtnEN").GetComponent<Toggle>();

        _togControlModeEmulation = PanelTran.Find("Window/SettingControl/BtnControl1").GetComponent<Toggle>();
        _togControlModeLine = PanelTran.Find("Window/SettingControl/BtnControl2").GetComponent<Toggle>();
        _togControlModeButton = PanelTran.Find("Window/SettingControl/BtnControl3").GetComponent<Toggle>();
        _togControlModeGravity = PanelTran.Find("Window/SettingControl/BtnControl4").GetComponent<Toggle>();

        _btnAboutUs = PanelTran.Find("Window/BtnAboutMe").GetComponent<MultiImageButton>();
        _btnRedeem = PanelTran.Find("Window/BtnExchange").GetComponent<MultiImageButton>();
        _btnSave = PanelTran.Find("Window/BtnSave").GetComponent<MultiImageButton>();
        _btnRedeemCenter = PanelTran.Find("Window/BtnExchangeCenter").GetComponent<MultiImageButton>();
        _btnSaveCenter = PanelTran.Find("Window/BtnSaveCenter").GetComponent<MultiImageButton>();

        _txtBtnAboutUs = PanelTran.Find("Window/BtnAboutMe/TxtBtn").GetComponent<Text>();
        _txtBtnRedeem = PanelTran.Find("Window/BtnExchange/TxtBtn").GetComponent<Text>();
        _txtBtnRedeemCenter = PanelTran.Find("Window/BtnExchangeCenter/TxtBtn").GetComponent<Text>();
        _txtBtnSave = PanelTran.Find("Window/BtnSave/TxtBtn").GetComponent<Text>();
        _txtBtnSaveCenter = PanelTran.Find("Window/BtnSaveCenter/TxtBtn").GetComponent<Text>();






        _btnClose = PanelTran.Find("Window/BtnClose").GetComponent<Button>();


        _silderTrafficFlow = PanelTran.Find("Window/SettingTrafficFlow/SliderTrafficFlow").GetComponent<Slider>();
        _txtTrafficFlow = PanelTran.Find("Window/SettingTrafficFlow/TxtInfo").GetComponent<Text>();
        _txtTrafficFlowLevel = PanelTran.Find("Window/SettingTrafficFlow/TxtTrafficLevel").GetComponent<Text>();

        _anim = PanelTran.GetComponent<Animation>();


        // Bound in Init at time 1 of the out clip, so HideByAnim always ends in OnAnimOutEnd and
        // Hide.
        AnimationEventLoader loader = AnimationEventLoader.BuildBind(_anim);
        loader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1f, OnAnimOutEnd);

        // Listeners are wired here in Init, not on each show.
        _btnClose.onClick.AddListener(() =>
        {
            OnBtnClick(_btnClose);
        });

        _btnAboutUs.onClick.AddListener(() =>
        {
            OnBtnClick(_btnAboutUs);
        });

        _btnRedeem.onClick.AddListener(() =>
        {
            OnBtnClick(_btnRedeem);
        });

        // The centre buttons pass the matching side button, so _btnRedeemCenter and _btnSaveCenter
        // run the same branches as _btnRedeem and _btnSave in OnBtnClick.
        _btnRedeemCenter.onClick.AddListener(() =>
        {
            OnBtnClick(_btnRedeem);
        });

        _btnSave.onClick.AddListener(() =>
        {
            OnBtnClick(_btnSave);
        });
        _btnSaveCenter.onClick.AddListener(() =>
        {
            OnBtnClick(_btnSave);
        });


        _btnSound.onClick.AddListener(() =>
        {
            OnBtnClick(_btnSound);
        });


        // Moving the slider only updates the level label. The value is saved, and the event
        // raised, only by Save through RefreshTrafficFlowSetting.
        _silderTrafficFlow.onValueChanged.AddListener((a) =>
        {
            RefreshTrafficFlowUIShow();
        });
    }


    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();
        // Stops a clip still playing when the canvas is hidden; _anim may not be set, which the
        // check covers.
        if (_anim != null)
        {
            _anim.Stop();
        }
    }

    public override void AfterShow()
    {
        base.AfterShow();

        _txtTitle.text = LanguageManager.Instance.GetValue(1001001);
        _txtSoundTitle.text = LanguageManager.Instance.GetValue(1001002);


        _txtBtnSound.text = LanguageManager.Instance.GetValue(1001003);
        _txtSoundOn.text = LanguageManager.Instance.GetValue(1001004);
        _txtSoundOff.text = LanguageManager.Instance.GetValue(1001005);

        _txtLanguageChooseTitle.text = LanguageManager.Instance.GetValue(1001006);
        _txtControlModeTitle.text = LanguageManager.Instance.GetValue(1001007);
        _txtTips.text = LanguageManager.Instance.GetValue(1001008);

        _txtBtnAboutUs.text = LanguageManager.Instance.GetValue(1001009);
        _txtBtnRedeem.text = LanguageManager.Instance.GetValue(1001010);
        _txtBtnRedeemCenter.text = LanguageManager.Instance.GetValue(1001010);
        _txtBtnSave.text = LanguageManager.Instance.GetValue(1001011);
        _txtBtnSaveCenter.text = LanguageManager.Instance.GetValue(1001011);


        _txtTrafficFlow.text = LanguageManager.Instance.GetValue(1001012);

        //刷新开关UI显示
        InitSettingShow();


        // Every show sets the centred layout, then hides the about and redeem side buttons.
        SetBtnShow(false);
        _btnAboutUs.gameObject.SetActive(false);
        _btnRedeem.gameObject.SetActive(false);

    }

    /// <summary>
    /// 设置按钮显示
    /// </summary>
    void SetBtnShow(bool state) 
    {
        // true shows the about, redeem and save side buttons and hides the centre pair; false does
        // the reverse, so one redeem and one save button are visible either way.
        _btnAboutUs.gameObject.SetActive(state);
        _btnRedeem.gameObject.SetActive(state);
        _btnSave.gameObject.SetActive(state);

        _btnRedeemCenter.gameObject.SetActive(!state);
        _btnSaveCenter.gameObject.SetActive(!state);
    }

    public override void AfterHide()
    {
        base.AfterHide();
       
        // The interstitial is shown once: the first hide with the stored flag false shows it and
        // sets the flag, and later hides skip it.
        if (!PlayerPrefsTools.IsShowInterstitial)
        {
            QiXunAdManager.Instance.ShowInterstitial(QiXunSdk.PAGE_MAIN);
            PlayerPrefsTools.SetIsShowShowInterstitial(true);
        }

    }
    #region 功能方法

    //初始化设置
    void InitSettingShow()
    {
        // Reloading from storage on every show discards any unsaved edits left over from an
        // earlier opening.
        _soundIsOn = PlayerPrefsTools.SoundSwitchIsOn;
        _curLanguageType = LanguageManager.Instance.CurLanguageType;
        _curControlMode = SaveDataManager.Instance.CurControlMode;
        _silderTrafficFlow.value = PlayerPrefsTools.TrafficFlow;

        RefreshSoundUIShow();
        RefreshLanguageUIShow();
        RefreshControlModeUIShow();
        RefreshTrafficFlowUIShow();
    }

    //切换音效
    void SwitchSound()
    {
        // Flips only the local copy; the stored switch is written in RefreshBtnClick.
        _soundIsOn = !_soundIsOn;
        RefreshSoundUIShow();
    }


    //刷新音效UI显示
    void RefreshSoundUIShow()
    {
        // The selected label is drawn in full white and the other one faded; for example, sound on
        // gives TxtON white and TxtOFF faded.
        if (_soundIsOn)
        {
            _txtSoundOn.color = SOUND_ON_COLOR;
            _txtSoundOff.color = SOUND_OFF_COLOR;
        }
        else
        {
            _txtSoundOn.color = SOUND_OFF_COLOR;
            _txtSoundOff.color = SOUND_ON_COLOR;
        }
    }

    //刷新语言切换UI
    void RefreshLanguageUIShow()
    {
        // Only turns the matching toggle on; a language other than Chinese or English changes
        // neither toggle.
        switch (_curLanguageType)
        {
            case LanguageType.Chinese:
                _togChinese.isOn = true;
                break;
            case LanguageType.English:
                _togEnglish.isOn = true;
                break;
        }
    }

    #region 动画相关

    /// <summary>
    /// 显示并播放动画
    /// </summary>
    public void ShowByAnim()
    {
        // Show runs before the in clip so the panel is active when the clip plays.
        Show(true);
        _anim.Play(ANIM_NAME_IN);
    }

    /// <summary>
    /// 播放动画并隐藏
    /// </summary>
    public void HideByAnim()
    {
        _anim.Play(ANIM_NAME_OUT);
    }

    private void OnAnimOutEnd()
    {
        Hide();
    }
    #endregion

    //刷新控制方式显示
    void RefreshControlModeUIShow()
    {
        // Turns on the toggle for the loaded mode; a mode outside these four leaves all toggles as
        // they are.
        switch (_curControlMode)
        {
            case ControlMode.EmulationSteer:
                _togControlModeEmulation.isOn = true;
                break;

            case ControlMode.LineSteer:
                _togControlModeLine.isOn = true;
                break;

            case ControlMode.ButtonSteer:
                _togControlModeButton.isOn = true;
                break;
            case ControlMode.GravitySensor:
                _togControlModeGravity.isOn = true;
                break;
        }
    }

    //刷新状态栏交通流量显示
    void RefreshTrafficFlowUIShow()
    {
        // Bands are tested from low to high with inclusive upper bounds: 0.2 gives text 1001013,
        // 0.5 (above 0.4, at most 0.6) gives 1001015, and 0.85 gives 1001017.
        if (_silderTrafficFlow.value <= TRAFFIC_FLOW_FEW)
        {
            _txtTrafficFlowLevel.text = LanguageManager.Instance.GetValue(1001013);
        }
        else if (_silderTrafficFlow.value > TRAFFIC_FLOW_FEW && _silderTrafficFlow.value <= TRAFFIC_FLOW_LESS)
        {
            _txtTrafficFlowLevel.text = LanguageManager.Instance.GetValue(1001014);
        }
        else if (_silderTrafficFlow.value > TRAFFIC_FLOW_LESS && _silderTrafficFlow.value <= TRAFFIC_FLOW_GENEERAL)
        {
            _txtTrafficFlowLevel.text = LanguageManager.Instance.GetValue(1001015);
        }
        else if (_silderTrafficFlow.value > TRAFFIC_FLOW_GENEERAL && _silderTrafficFlow.value <= TRAFFIC_FLOW_MORE)
        {
            _txtTrafficFlowLevel.text = LanguageManager.Instance.GetValue(1001016);
        }
        else
        {
            _txtTrafficFlowLevel.text = LanguageManager.Instance.GetValue(1001017);
        }
    }

    //交通流量设置修改
    void RefreshTrafficFlowSetting()
    {
        //如果值发生来变化
        if (PlayerPrefsTools.TrafficFlow != _silderTrafficFlow.value)
        {
            //保存值
            PlayerPrefsTools.SetTrafficFlow(_silderTrafficFlow.value);

            //派发通知
            if (OnTrafficFlowSettingChangeEvent != null)
            {
                // Raised only when the stored value differed from the slider, and only after
                // SetTrafficFlow has been called with the new value.
                OnTrafficFlowSettingChangeEvent();
            }


        }
    }

    //按钮点击事件
    void OnBtnClick(Button btn)
    {
        // About and redeem open their dialogs without closing this one; Save commits the edits,
        // and sound only toggles the local value.
        if (btn == _btnClose)//关闭
        {
            //音效
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);

            HideByAnim();

        }
        else if (btn == _btnAboutUs)//关于我们
        {
            //音效
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);

            BaseDialog<AboutUsDialog>.Instance.ShowByAnim();
        }
        else if (btn == _btnRedeem)//兑换码
        {
            //音效
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            BaseDialog<RedeemDialog>.Instance.ShowByAnim();
        }
        else if (btn == _btnSave)//保存
        {
            //音效
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);

            //点击刷新
            RefreshBtnClick();

        }
        else if (btn == _btnSound)//声音开关点击
        {
            //音效
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);

            SwitchSound();
        }
    }

    /// <summary>
    /// 点击刷新
    /// </summary>
    void RefreshBtnClick()
    {
        //保存值
        //声音开关
        if (PlayerPrefsTools.SoundSwitchIsOn != _soundIsOn)
        {
            // Sound, control mode and traffic flow are written before the language check, so they
            // are saved on both paths, including a language change that hides every dialog instead
            // of running HideByAnim.
            PlayerPrefsTools.SetSoundSwitch(_soundIsOn);
        }
        //刷新控制方式
        RefreshControlMode();

        //刷新交通流量配置
        RefreshTrafficFlowSetting();


        LanguageType temType = GetCurChooseLanguageType();

        //语言改变时，退出重新打开
        if (_curLanguageType != temType)
        {
            // On a language change this dialog is hidden with all others rather than animated out,
            // the new language is applied, and ControlDialog is shown.
            UIManager.Instance.HideAllDialog();
            LanguageManager.Instance.ChangeLanguageType(temType);
            BaseDialog<ControlDialog>.Instance.Show(true);
        }
        else //否则直接保存
        {
            HideByAnim();
        }
    }


    //刷新控制方式
    void RefreshControlMode()
    {
        // Starts from EmulationSteer so a state with no toggle on still yields a mode. Toggles are
        // tested in the order Button, Emulation, Line, Gravity, and the first one on wins.
        ControlMode curMode = ControlMode.EmulationSteer;
        if (_togControlModeButton.isOn)
        {
            curMode = ControlMode.ButtonSteer;
        }
        else if (_togControlModeEmulation.isOn)
        {
            curMode = ControlMode.EmulationSteer;
        }
        else if (_togControlModeLine.isOn)
        {
            curMode = ControlMode.LineSteer;
        }
        else if (_togControlModeGravity.isOn)
        {
            curMode = ControlMode.GravitySensor;
        }

        //如果模式发生改变
        if (curMode != _curControlMode)
        {
            //保存控制模式
            SaveDataManager.Instance.SetControlMode(curMode);

            // Keeps the local copy in step, so a second Save in the same opening does not write
            // the mode again.
            _curControlMode = curMode;

        }
    }


    //获取当前选择的语言类型
    LanguageType GetCurChooseLanguageType()
    {
        // Chinese is returned if its toggle is on; in every other case, including when neither
        // toggle is on, English is returned.
        if (_togChinese.isOn)
        {
            return LanguageType.Chinese;
        }
        else if (_togEnglish.isOn)
        {
            return LanguageType.English;
        }
        return LanguageType.English;
    }

    #endregion
}
