/*
 * Runs the main menu overlay: its menu-bar buttons, the garage and task sub-panels, the money and
 * durability readouts, and a rewarded-video free-coins button with a ten-minute cooldown. Init
 * looks up the UI nodes and routes every button click into OnBtnClick. AfterShow subscribes the
 * refresh handlers, and AfterHide removes them again. While the menu is shown, Update is driven by
 * TimerManager and refreshes the durability bar and the free-coins button visibility. Closing
 * through the back button plays the out animation, and its end event calls OnAnimOutEnd, which
 * hides the dialog and then runs the stored continuation.
 */
using CitySimulation;
using Data.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuDialog : BaseDialog<MainMenuDialog>
{
    public delegate void OnAnimEventHandle();

    private enum SubDIalogType
    {
        Task,
        Garage
    }

    private const string ANIM_NAME_IN = "UI_MainMenu_In";
    private const string ANIM_NAME_OUT = "UI_MainMenu_Out";

    /// <summary>
    /// Continuation set by HideByAnim and run by OnAnimOutEnd after Hide; it is null unless the
    /// caller passed one.
    /// </summary>
    private OnAnimEventHandle _hideAnimEndHandle;

    private MultiImageButton _btnGarage;
    private GameObject _imgGarageActive;

    private MultiImageButton _btnTask;
    private GameObject _imgTaskActive;

    private MultiImageButton _btnBack;

    private MultiImageButton _btnOption;
    private GameObject _imgOptionActive;

    private GarageSubDialog _garageSubDialog;
    private TaskSubDialog _taskSubDialog;

    private Animation _anim;

    private Text _txtDurable;
    private Image _imgDurable;

    private Text _txtMoney;
    private MultiImageButton _btnAddMoney;
    private Image _imgPlus;
    private Button _btnFreeCoins;

    /// <summary>
    /// Public fields with no use in this class's own code; they are presumably assigned or read
    /// elsewhere, such as from the inspector.
    /// </summary>
    public GameObject Current_signedButton;
    public GameObject Current_objHaveSigned;

    private Button CheckInButton;
    private Text _TxtCheckInButton;

    /// <summary>
    /// Public field that nothing in this class reads or writes.
    /// </summary>
    public int NowDayCoin;

    public override void Init()
    {
        base.Init();

        // Every path below is relative to the dialog's panel, so renaming a node in the prefab
        // makes Find return null and Init throws here.
        _btnBack = PanelTran.Find("MenuBar/BtnBack").GetComponent<MultiImageButton>();

        _btnGarage = PanelTran.Find("MenuBar/BtnGarage").GetComponent<MultiImageButton>();
        _btnTask = PanelTran.Find("MenuBar/BtnTask").GetComponent<MultiImageButton>();
        _btnOption = PanelTran.Find("MenuBar/BtnOption").GetComponent<MultiImageButton>();

        _imgGarageActive = PanelTran.Find("MenuBar/BtnGarage/ImgActive").gameObject;
        _imgTaskActive = PanelTran.Find("MenuBar/BtnTask/ImgActive").gameObject;
        _imgOptionActive = PanelTran.Find("MenuBar/BtnOption/ImgActive").gameObject;

        _txtDurable = PanelTran.Find("MenuBar/InfoDurable/TxtTitle").GetComponent<Text>();
        _imgDurable = PanelTran.Find("MenuBar/InfoDurable/UIProgBar/Bar").GetComponent<Image>();

        _txtMoney = PanelTran.Find("MenuBar/InfoMoney/TxtValue").GetComponent<Text>();
        _btnAddMoney = PanelTran.Find("MenuBar/InfoMoney/BtnAddMoney").GetComponent<MultiImageButton>();
        _imgPlus = PanelTran.Find("MenuBar/InfoMoney/BtnAddMoney/ImgIcon").GetComponent<Image>();

        _btnFreeCoins = PanelTran.Find("MenuBar/BtnFreeCoins").GetComponent<Button>();

        CheckInButton = PanelTran.Find("MenuBar/CheckInButton").GetComponent<Button>();
        // The check-in label is taken as the first child of the button, so reordering that
        // button's children changes which Text is found.
        _TxtCheckInButton = PanelTran.Find("MenuBar/CheckInButton").GetChild(0).GetComponent<Text>();

        _anim = PanelTran.GetComponent<Animation>();

        _garageSubDialog = new GarageSubDialog();
        _garageSubDialog.BindSubDialog(PanelTran.Find("GaragePanel").gameObject);

        _taskSubDialog = new TaskSubDialog();
        _taskSubDialog.BindSubDialog(PanelTran.Find("TaskPanel").gameObject);

        // Each listener forwards its own button to OnBtnClick, which tells them apart by reference
        // comparison.
        _btnBack.onClick.AddListener(() =>
        {
            OnBtnClick(_btnBack);
        });

        _btnGarage.onClick.AddListener(() =>
        {
            OnBtnClick(_btnGarage);
        });

        _btnTask.onClick.AddListener(() =>
        {
            OnBtnClick(_btnTask);
        });

        _btnOption.onClick.AddListener(() =>
        {
            OnBtnClick(_btnOption);
        });

        _btnAddMoney.onClick.AddListener(() =>
        {
            OnBtnClick(_btnAddMoney);
        });

        _btnFreeCoins.onClick.AddListener(() =>
        {
            OnBtnClick(_btnFreeCoins);
        });

        CheckInButton.onClick.AddListener(() =>
        {
            OnBtnClick(CheckInButton);
        });

        AnimationEventLoader animEventLoader = AnimationEventLoader.BuildBind(_anim);
        // Registers OnAnimOutEnd on the out clip, so playing ANIM_NAME_OUT through HideByAnim is
        // what actually hides the dialog.
        animEventLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1.0f, OnAnimOutEnd);

        _imgOptionActive.SetActive(false);
        _imgGarageActive.SetActive(false);
        _imgOptionActive.SetActive(false);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();

        PlayAnimIn();
    }

    public override void CanvasHideLogic()
    {
        if (_anim != null)
        {
            // Stops any in or out animation still running, so a hide in mid-animation does not
            // leave the out clip to fire OnAnimOutEnd later.
            _anim.Stop();
        }

        base.CanvasHideLogic();
    }

    public override void AfterShow()
    {
        base.AfterShow();

        // The check-in button is hidden again on each show, so nothing here ever makes it
        // clickable.
        CheckInButton.gameObject.SetActive(false);

        // The three handlers keep the bar's active markers in step with the setting dialog and
        // both sub-panels. AfterHide removes them, and the two lists must stay paired or the
        // handlers pile up on each show.
        BaseDialog<SettingDialog>.Instance.SubscibeOnShowOrHideEvent(RefreshOptionActiveIcon);
        _garageSubDialog.SubscibeOnShowOrHideEvent(RefreshGarageActiveIcon);
        _taskSubDialog.SubscibeOnShowOrHideEvent(RefreshTaskActiveIcon);

        // The task panel is the default tab each time the menu opens.
        _garageSubDialog.Hide();
        _taskSubDialog.Show();

        // Camera follow rendering is turned off while the menu covers the screen, and AfterHide
        // turns it back on.
        BaseSinglton<CameraManager>.Instance.CameraFollowDrive.CloseRender();
        SetTxtMonety();

        // Money text follows save-data changes, and Update is ticked by TimerManager only while
        // the menu is shown; both are removed in AfterHide.
        SaveDataManager.Instance.OnMoneyChangeEvent += SetTxtMonety;
        TimerManager.Instance.UpdateDelegateEvent += Update;

        _TxtCheckInButton.text = LanguageManager.Instance.GetValue(9026001);

        _btnAddMoney.gameObject.SetActive(true);
        _imgPlus.gameObject.SetActive(true);

        // In test mode, each show unlocks task ids 1001 through 1021 (the loop stops before 1022)
        // and grants 5000 money.
        if (GameConfig.TEST_MODE)
        {
            for (int k = 1001; k < 1022; k++)
            {
                SaveDataManager.Instance.UnlockTask(k);
            }
            SaveDataManager.Instance.AddMoney(5000);
        }
    }


    /// <summary>
    /// Seconds since the last free-coin claim. A missing "LastFreeGoldDay" key reads as 0, which
    /// makes the result the full current timestamp.
    /// </summary>
    public int CoolTime()
    {
        return GetTimeNowTimeStamp() - PlayerPrefs.GetInt("LastFreeGoldDay");
    }

    /// <summary>
    /// Remaining cooldown in seconds, clamped to 0..600. A claim 150 s ago gives 600-150 = 450, and
    /// a claim 1000 s ago gives -400, clamped to 0.
    /// </summary>
    public int CurCoolSecond
    {
        get
        {
            return Mathf.Clamp(600 - CoolTime(), 0, 600);
        }
    }

    /// <summary>
    /// Both the epoch (converted from UTC to local) and the input are local times, so the
    /// difference is the seconds since the Unix epoch, truncated to int.
    /// </summary>
    public static int ConvertDateTimeToTimeStamp(DateTime time)
    {
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        return (int)(time - startTime).TotalSeconds;
    }

    public static int GetTimeNowTimeStamp()
    {
        return ConvertDateTimeToTimeStamp(DateTime.Now);
    }

    public override void AfterHide()
    {
        base.AfterHide();

        // Hides both sub-panels before unsubscribing, so their visibility events still reach the
        // icon handlers and clear the active markers.
        _garageSubDialog.Hide();
        _taskSubDialog.Hide();

        BaseDialog<SettingDialog>.Instance.UnsubscribeOnShowOrHideEvent(RefreshOptionActiveIcon);
        _garageSubDialog.UnsubscribeOnShowOrHideEvent(RefreshGarageActiveIcon);
        _taskSubDialog.UnsubscribeOnShowOrHideEvent(RefreshTaskActiveIcon);

        BaseSinglton<CameraManager>.Instance.CameraFollowDrive.OpenRender();

        SaveDataManager.Instance.OnMoneyChangeEvent -= SetTxtMonety;
        TimerManager.Instance.UpdateDelegateEvent -= Update;

    }

    public override void Update()
    {
        base.Update();
        // The durability readout is only updated when a vehicle is selected; otherwise the last
        // text and fill are left as they were.
        if (BaseSinglton<VehicleManager>.Instance.CurVehicleData != null)
        {
            // The durability fraction is shown as a percentage with one decimal, for example 0.734
            // becomes "73.4", and the same fraction drives the bar fill.
            _txtDurable.text = LanguageManager.Instance.GetValueToFormat(1011011, new string[] { (BaseSinglton<VehicleManager>.Instance.CurVehicleImpact.CurSurplusDruablePercent * 100).ToString("F1") });
            _imgDurable.fillAmount = BaseSinglton<VehicleManager>.Instance.CurVehicleImpact.CurSurplusDruablePercent;
        }
        IsShowFreeCoinsBtn();
    }

    /// <summary>
    /// Shows the free-coins button only when a main-page video is available, the claim-count check
    /// passes and the cooldown has reached 0; it is re-evaluated every Update.
    /// </summary>
    void IsShowFreeCoinsBtn()
    {
        if (AlneNorAdManager.Instance.HaveVideo(AlneNorSdk.PAGE_MAIN) && PlayerPrefsTools.IsHaveForMainMenuFreeMoneyCount() && CurCoolSecond <= 0)
        {
            _btnFreeCoins.gameObject.SetActive(true);
        }
        else
        {
            _btnFreeCoins.gameObject.SetActive(false);
        }
    }

    private void PlayAnimIn()
    {
        _anim.Play(ANIM_NAME_IN);
    }

    /// <summary>
    /// Stores the continuation and starts the out clip; the actual Hide happens later in
    /// OnAnimOutEnd. A second call before the clip ends replaces the stored continuation.
    /// </summary>
    public void HideByAnim(OnAnimEventHandle hideAnimEndHandle = null)
    {
        _hideAnimEndHandle = hideAnimEndHandle;
        _anim.Play(ANIM_NAME_OUT);
    }

    public void OnAnimOutEnd()
    {
        // Hide runs before the continuation, so the continuation finds this dialog already hidden
        // when it shows another dialog.
        Hide();

        if (_hideAnimEndHandle != null)
        {
            _hideAnimEndHandle();
        }
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);

        if (btn == _btnBack)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            HideByAnim(() =>
            {
                // After the menu has closed, this returns to the driving controls and points the
                // follow camera back at the current car.
                BaseDialog<ControlDialog>.Instance.Show(true);
                BaseSinglton<CameraManager>.Instance.Projector_CameraFollow.ChangeTarget(BaseSinglton<VehicleManager>.Instance.CurrentCar);
            });
        }
        else if (btn == _btnGarage)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            SwitchSubDialog(SubDIalogType.Garage);
        }
        else if (btn == _btnOption)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            BaseDialog<SettingDialog>.Instance.ShowByAnim();
        }
        else if (btn == _btnTask)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            SwitchSubDialog(SubDIalogType.Task);
        }
        else if (btn == _btnAddMoney)
        {
            BaseDialog<RechargeDialog>.Instance.ShowByAnim();
        }
        else if (btn == _btnFreeCoins)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            // Nothing happens when no video is ready. The reward is granted only inside the
            // playback callback.
            if (AlneNorAdManager.Instance.HaveVideo(AlneNorSdk.PAGE_MAIN))
            {
                AlneNorAdManager.Instance.PlayVideo(1, AlneNorSdk.PAGE_MAIN, (onFinish) =>
                {
                    // After the video, this grants the reward, increments the claim count, informs
                    // the player, and stamps the claim time so the 600 s cooldown restarts. It
                    // also hides the button at once instead of waiting for the next Update.
                    SaveDataManager.Instance.AddMoney(GameConfig.FreeMoneyForMainDialog);
                    PlayerPrefsTools.AddForFreeMoneyForMainMenuDialogCount();
                    BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValueToFormat(8002001, new string[] { GameConfig.FreeMoneyForMainDialog.ToString() }), true);
                    PlayerPrefs.SetInt("LastFreeGoldDay", GetTimeNowTimeStamp());
                    _btnFreeCoins.gameObject.SetActive(false);
                });
            }
        }
        else if (btn == CheckInButton)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            BaseDialog<CheckInDialog>.Instance.Show();
            BaseDialog<CheckInDialog>.Instance.SetHierarchy(true);
            Debug.Log("展示");
        }
    }

    /// <summary>
    /// Does nothing if the requested panel is already visible. Otherwise it shows that panel with
    /// animation and hides the other one immediately, and their show/hide events update the active
    /// icons.
    /// </summary>
    private void SwitchSubDialog(SubDIalogType subDIalogType)
    {
        switch (subDIalogType)
        {
            case SubDIalogType.Garage:
                if (!_garageSubDialog.IsVisble)
                {
                    _garageSubDialog.ShowByAnim();
                    _taskSubDialog.Hide();
                }
                break;

            case SubDIalogType.Task:
                if (!_taskSubDialog.IsVisble)
                {
                    _taskSubDialog.ShowByAnim();
                    _garageSubDialog.Hide();
                }
                break;
        }
    }

    public void RefreshGarageActiveIcon(bool isVisble)
    {
        _imgGarageActive.SetActive(isVisble);
    }

    public void RefreshTaskActiveIcon(bool isVisble)
    {
        _imgTaskActive.SetActive(isVisble);
    }

    public void RefreshOptionActiveIcon(bool isVisble)
    {
        _imgOptionActive.SetActive(isVisble);
    }

    void SetTxtMonety()
    {
        _txtMoney.text = SaveDataManager.Instance.Money.ToString();
    }

    /// <summary>
    /// Opens the garage panel through the normal switch, then notifies the guide manager so a
    /// tutorial step can continue.
    /// </summary>
    public void GuideOpenGarageDialog()
    {
        SwitchSubDialog(SubDIalogType.Garage);
        BaseSinglton<GuideEventManager>.Instance.InvokeAfterShowGarageHandle();
    }
}
