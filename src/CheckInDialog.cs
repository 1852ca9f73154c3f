/*
 * A check-in window. Each time it is shown, it decides whether the watch-video button appears,
 * sets its localized texts and rebuilds one week of check-in items from the content table. The
 * TheNumWeek preference picks which week is shown. Watching a video through the ad manager doubles
 * the current day's coin reward, marks the main menu as signed, advances the sign and week
 * counters, and hides the button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CheckInDialog : BaseAdDialog<CheckInDialog>
{
    Transform _signItemContent;
    Text _txtClockInTitle;
    Text _txtWatchForSign;
    Button _btnBack;
    public Button _btnWatchForSign;

    public CheckInDialog()
        : base()
    {

    }

    public override void Init()
    {
        base.Init();

        _signItemContent = PanelTran.Find("Window/Check-InItemList");
        _txtClockInTitle = PanelTran.Find("Window/Title/TxtTitle").GetComponent<Text>();
        _txtWatchForSign = PanelTran.Find("Window/BtnVideo/TxtBtn").GetComponent<Text>();
        _btnBack = PanelTran.Find("Window/BtnClose").GetComponent<Button>();

        _btnWatchForSign = PanelTran.Find("Window/BtnVideo").GetComponent<Button>();

        _btnBack.onClick.AddListener(() => { OnBtnClick(_btnBack); });

        _btnWatchForSign.onClick.AddListener(() => { OnBtnClick(_btnWatchForSign); });
    }

    public override void AfterShow()
    {
        base.AfterShow();

        IsShowWatchBtn();

        _txtClockInTitle.text = LanguageManager.Instance.GetValue(9026001);
        _txtWatchForSign.text = LanguageManager.Instance.GetValue(9026003);

        CloneCheckInItem();
    }

    /// <summary>
    /// 广告加载如果成功，且签到的次数未用完则显示，否则不显示
    /// </summary>
    void IsShowWatchBtn()
    {
        // This is rechecked on every show, because video availability and the remaining sign count
        // can change between openings.
        if (AlneNorAdManager.Instance.HaveVideo(AlneNorSdk.PAGE_MAIN) && PlayerPrefsTools.IsHaveForSignCount())
        {
            _btnWatchForSign.gameObject.SetActive(true);
        }
        else
        {
            _btnWatchForSign.gameObject.SetActive(false);
        }
    }

    void CloneCheckInItem()
    {
        // Unity's Destroy takes effect at the end of the frame, so childCount stays fixed during
        // this loop and each index still refers to an existing child.
        if (_signItemContent.childCount != 0)
        {
            for (int i = 0; i < _signItemContent.childCount; i++)
            {
                GameObject.Destroy(_signItemContent.GetChild(i).gameObject);
            }
        }

        List<CheckInDataList> checkInDataList = new List<CheckInDataList>();
        List<CheckInDataList> dataList = ContentManager.Instance.DataToList<CheckInDataList>(ContentManager.Instance.DicCheckInContents);

        // A TheNumWeek of 0 takes entries 0 to 6, a value of 1 takes 7 to 13, and any other value
        // takes 14 to 20, so the content list must hold at least 21 entries.
        if (PlayerPrefs.GetInt("TheNumWeek", 0) == 0)
        {
            for (int i = 0; i < 7; i++)
            {
                checkInDataList.Add(dataList[i]);
            }
        }
        else if (PlayerPrefs.GetInt("TheNumWeek", 0) == 1)
        {
            for (int i = 7; i < 14; i++)
            {
                checkInDataList.Add(dataList[i]);
            }
        }
        else
        {
            for (int i = 14; i < 21; i++)
            {
                checkInDataList.Add(dataList[i]);
            }
        }

        for (int i = 0; i < checkInDataList.Count; i++)
        {
            CheckInItem item = new CheckInItem(UIComType.CheckInItem, _signItemContent);

            item.SetCheckInContent = checkInDataList[i];

            item.SetCom();
        }
    }

    public void OnBtnClick(Button btn)
    {
        if (btn == _btnBack)
        {
            Hide();
        }

        if (btn == _btnWatchForSign)
        {
            if (AlneNorAdManager.Instance.HaveVideo(AlneNorSdk.PAGE_MAIN))
            {
                // The callback runs only after the video reports back, so the check-in state
                // changes happen there rather than at the click.
                AlneNorAdManager.Instance.PlayVideo(1, AlneNorSdk.PAGE_MAIN, (onFinish) => 
                {
                    BaseDialog<MainMenuDialog>.Instance.Current_objHaveSigned.SetActive(true);
                    BaseDialog<MainMenuDialog>.Instance.Current_signedButton.SetActive(false);

                    // Example: with NowDayCoin 50, the message shows 100 and AddMoney below adds
                    // the same 100.
                    BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValueToFormat(6003003,
                        new string[] { (BaseDialog<MainMenuDialog>.Instance.NowDayCoin * 2).ToString() }));

                    //金币数目仅仅增加当前一天的2倍
                    SaveDataManager.Instance.AddMoney(BaseDialog<MainMenuDialog>.Instance.NowDayCoin * 2);

                    PlayerPrefsTools.AddForSignCountForMainMenuDialog();

                    PlayerPrefsTools.AddAllSignCount();

                    // The counters are updated after the coins are granted; hiding the button then
                    // keeps it from being offered again until the next show rechecks it.
                    PlayerPrefsTools.WeekNumIsAdd();

                    _btnWatchForSign.gameObject.SetActive(false);
                });
            }
        }
        // The click sound plays for every click, including Back, after the branch actions.
        UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
    }
}
