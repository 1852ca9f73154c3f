/*
 * Shows the in-mission panel for a pick-up mission: a countdown text, two timer bars and one
 * progress item per job. ShowByAnim binds the mission before Show. AfterShow then builds the
 * items, subscribes to the mission's progress event and adds Update and the countdown flasher to
 * TimerManager's per-frame event; AfterHide removes those subscriptions again. Each frame redraws
 * the countdown and bars, and the countdown flashes once thirty seconds or fewer remain. The out
 * clip's event hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 载人模式任务信息弹窗
/// </summary>
public class NormalPickPatientMissionInfoDialog : BaseDialog<NormalPickPatientMissionInfoDialog> {
    //闪烁所用时间  
    private const float FLASH_TIME = 0.5F;
    //倒计时小于等于该秒数时开始闪烁  
    private const int CHECK_FLASH_TIME = 30;
    //动画名
    private const string ANIM_NAME_IN = "UI_ModeInfo_In";
    private const string ANIM_NAME_OUT = "UI_ModeInfo_Out";

    //闪烁的颜色  
    private static Color FlashTimeColorPrimitive = new Color(185f / 255, 185f / 255, 185f / 255, 1); // 正常的颜色
    private static Color FlashTimeColorChange = Color.red; // 闪烁的颜色
    //倒计时文字  
    private Text _txtCountDown;
    //接客数据List  
    private List<NormalTaskProcessItem> _listProcessItem = new List<NormalTaskProcessItem>();
    // 接客信息Item存储
    private Transform _processItemContent;
    //动画
    private Animation _anim;
    //  当前任务
    private NormalPickPatientMission _mission;
    //  倒计时闪烁
    private FlashTxt _flashTxtCountDown;
    // 大Bar
    private Image _imgBarleft;
    // 小Bar
    private Image _imgBarRight;
    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        base.Init();
        _txtCountDown = PanelTran.Find("InfoTime/UITitle/TxtCountDown").GetComponent<Text>();
        _processItemContent = PanelTran.Find("ProcessitemContent");
        _anim = PanelTran.GetComponent<Animation>();
        // The flasher is built once here and reused; its Update only runs while subscribed,
        // between AfterShow and AfterHide.
        _flashTxtCountDown = new FlashTxt(_txtCountDown, FlashTimeColorPrimitive, FlashTimeColorChange, FLASH_TIME);
        _imgBarleft = PanelTran.Find("InfoTime/UIProgBar/BarLeft").GetComponent<Image>();
        _imgBarRight = PanelTran.Find("InfoTime/UIProgBar/BarRight").GetComponent<Image>();


        AnimationEventLoader animationEvtLoader = AnimationEventLoader.BuildBind(_anim);
        animationEvtLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1f,
            OnHideAnimEnd);
    }

    public override void CanvasHideLogic()
    {
        if (_anim != null)
        {
            _anim.Stop();
        }
        base.CanvasHideLogic();
    }

    /// <summary>
    /// 显示执行后的逻辑，在这里和显示有关逻辑执行
    /// </summary>
    public override void AfterShow()
    {
        base.AfterShow();

        if (_mission != null)
        {
            // New items are added on every show; RecycleCom is what recycles them and empties the
            // list.
            for (int i = 0; i < _mission.JobCount; i++)
            {
                NormalTaskProcessItem tpi = new NormalTaskProcessItem(UIComType.NormalPickPatientProcessItem, _processItemContent);
                _listProcessItem.Add(tpi);
                tpi.SetVisble(true);
            }
            // Both refreshes run once here so the panel is correct before the first frame update
            // or progress event arrives.
            RefreshTimeInfo();
            RefreshPickPatientProcess();
            _mission.OnPickPatientProcessChangeEvent += RefreshPickPatientProcess;
        }
        // These additions are matched by removals in AfterHide; showing twice without a hide in
        // between would subscribe twice.
        TimerManager.Instance.UpdateDelegateEvent += Update;
        TimerManager.Instance.UpdateDelegateEvent += _flashTxtCountDown.Update;
    }

    /// <summary>
    /// 隐藏执行后的逻辑，在这里执行资源回收等逻辑
    /// </summary>
    public override void AfterHide()
    {
        base.AfterHide(); if (_mission != null)
        {
            // Unsubscribes from the mission bound now; ShowByAnim hides before rebinding, so this
            // is the mission subscribed in AfterShow.
            _mission.OnPickPatientProcessChangeEvent -= RefreshPickPatientProcess;
        }
        TimerManager.Instance.UpdateDelegateEvent -= Update;
        TimerManager.Instance.UpdateDelegateEvent -= _flashTxtCountDown.Update;
    }

    /// <summary>
    /// 继承下来的回调方法，每帧都会被调用
    /// </summary>
    public override void Update()
    {
        base.Update();
        RefreshTimeInfo();

    }


    /// <summary>
    /// 刷新载客进度  
    /// </summary>
    public void RefreshPickPatientProcess()
    {
        if (_mission == null)
        {
            return;
        }
        for (int i = 0; i < _listProcessItem.Count; ++i)
        {
            // Items below the picked-up count show as done: with 3 jobs and 1 pick-up, item 0 is
            // finished and items 1 and 2 are not.
            if (i < _mission.PickPatientCount)
            {
                _listProcessItem[i].FinishShow();
            }
            else
            {
                _listProcessItem[i].UnFinishShow();
            }
        }
    }
    /// <summary>
    /// 刷新时间信息  
    /// </summary>
    private void RefreshTimeInfo()
    {
        if (_mission != null)
        {

            // CountDown is shown with one decimal place, so 12.34 seconds appears as 12.3 in the
            // localised format.
            _txtCountDown.text = LanguageManager.Instance.GetValueToFormat(1012001, _mission.CountDown.ToString("F1"));

            // At 30 seconds or below the flash is switched on, and off again above it; this runs
            // every frame, so it tracks the countdown both ways.
            if (_mission.CountDown <= CHECK_FLASH_TIME)
            {
                _flashTxtCountDown.OpenFlash();
            }
            else
            {
                _flashTxtCountDown.CloseFlash();
            }

            // The remaining fraction of the mission time fills both bars equally: 45 seconds left
            // of 90 gives 0.5.
            float rate = _mission.CountDown / _mission.Content.MissionTime;
            _imgBarleft.fillAmount = rate;
            _imgBarRight.fillAmount = rate;
        }
    }

    public override void RecycleCom()
    {
        base.RecycleCom();
        for (int i = 0; i < _listProcessItem.Count; ++i)
        {
            _listProcessItem[i].Recycle();
        }
        _listProcessItem.Clear();
    }


    /// <summary>
    /// 通过动画显示
    /// </summary>
    public void ShowByAnim(NormalPickPatientMission mission)
    {
        // A visible dialog is hidden first, so the items and event subscription of the earlier
        // mission go before the new mission is bound.
        if (_isVisible)
        {
            Hide();
        }
        // The mission must be set before Show, because AfterShow reads it to build items and
        // subscribe.
        _mission = mission;
        Show();
        _anim.Play(ANIM_NAME_IN);
    }

    /// <summary>
    /// 通过动画隐藏
    /// </summary>
    public void HideByAnim()
    {
        if (!_isVisible)
        {
            return;
        }
        _anim.Play(ANIM_NAME_OUT);
    }

    private void OnHideAnimEnd()
    {
        Hide();
    }
}
