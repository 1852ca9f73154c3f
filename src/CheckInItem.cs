/*
 * Shows one day of a daily check-in reward list and lets the player claim it. The day's
 * CheckInDataList must be assigned through SetCheckInContent before SetCom. SetCom fills in the
 * reward text and icon, then calls RefreshClickData, which uses the stored sign count to choose
 * which of children 3, 4 and 5 is active. Clicking BtnGet runs SignForReward, which grants the
 * reward, advances the stored counters and switches this item to its signed look. The item also
 * writes to the shared CheckInDialog and MainMenuDialog instances.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class CheckInItem : BaseComponet
{
    /// <summary>
    /// These values match the integer Type field of CheckInDataList, and SetCom and SignForReward
    /// cast them to int to compare.
    /// </summary>
    public enum GOODSTYPE
    {
        consume = 1,
        nonconsume = 2,
        subscription = 3
    }
    private Text _txtBtnGet;
    private Text _txtBtnUnlocked;
    private Text _txtBtnComplete;
    public Text TheDayNum;
    public Text Count;

    private Button _btnSign;
    private Image Icon;
    private CheckInDataList _CheckInContent;

    public CheckInItem(UIComType type, Transform father)
        : base(type, father)
    {

    }

    /// <summary>
    /// Each child widget is found by its path, so renaming any of these objects in the prefab makes
    /// Find return null and GetComponent throw. The button labels come from LanguageManager ids.
    /// </summary>
    public override void Init()
    {
        base.Init();
        _txtBtnGet = ComTran.Find("BtnGet/TxtBtn").GetComponent<Text>();
        _txtBtnUnlocked = ComTran.Find("BtnUnlocked/TxtBtn").GetComponent<Text>();
        _txtBtnComplete = ComTran.Find("BtnComplete/TxtBtn").GetComponent<Text>();
        Count= ComTran.Find("ImgMoney/TxtContent").GetComponent<Text>();
        TheDayNum = ComTran.Find("TxtName").GetComponent<Text>();

        _btnSign= ComTran.Find("BtnGet").GetComponent<Button>();
        _btnSign.onClick.AddListener(OnClickBtn);


        _txtBtnGet.text= LanguageManager.Instance.GetValue(9026004);
        _txtBtnUnlocked.text = LanguageManager.Instance.GetValue(9026005);
        _txtBtnComplete.text = LanguageManager.Instance.GetValue(9026006);
    }
    /// <summary>
    /// Chooses which of children 3, 4 and 5 is active by comparing this item's num with the
    /// signed-day count. Every branch leaves exactly one of the three active.
    /// </summary>
    void RefreshClickData()
    {
        ///这里需要考虑到玩家能在闯幕中触发签到也能在主界面触发签到！！
        int signedDays = (PlayerPrefs.GetInt("AllSignCount", 0) % 7);//最大只能到7天
        // signedDays is AllSignCount modulo 7, so it runs from 0 to 6. For example, AllSignCount 9
        // gives 2: the item with num 3 gets the claimable state, higher nums get child 3, and nums
        // 1 and 2 get child 5. At 7 total signings it wraps back to 0.
        if (PlayerPrefsTools.IsHaveForSignCount())//在闯幕中签到的
        {
            if (_CheckInContent.num > signedDays)
            {
                // Only the next unsigned day shows child 4, and that day's coin count and its
                // children 4 and 5 are stored on MainMenuDialog.
                if (_CheckInContent.num == (signedDays + 1))
                {
                    ComTran.transform.GetChild(4).gameObject.SetActive(true);
                    ComTran.transform.GetChild(5).gameObject.SetActive(false);
                    ComTran.transform.GetChild(3).gameObject.SetActive(false);

                    // The CheckInDialog watch button appears only while child 2 is inactive and a
                    // video is available for key "main".
                    if (!(ComTran.transform.GetChild(2).gameObject.activeSelf) && LorroFenAdManager.Instance.HasVideo("main"))
                    {
                        BaseDialog<CheckInDialog>.Instance._btnWatchForSign.gameObject.SetActive(true);
                    }
                    else
                    {
                        BaseDialog<CheckInDialog>.Instance._btnWatchForSign.gameObject.SetActive(false);
                    }

                    BaseDialog<MainMenuDialog>.Instance.NowDayCoin = _CheckInContent.Count;
                    Debug.Log("当天可获得的金币数为" + BaseDialog<MainMenuDialog>.Instance.NowDayCoin);
                    BaseDialog<MainMenuDialog>.Instance.Current_signedButton = ComTran.transform.GetChild(4).gameObject;
                    BaseDialog<MainMenuDialog>.Instance.Current_objHaveSigned = ComTran.transform.GetChild(5).gameObject;
                }
                else
                {
                    ComTran.transform.GetChild(4).gameObject.SetActive(false);
                    ComTran.transform.GetChild(5).gameObject.SetActive(false);
                    ComTran.transform.GetChild(3).gameObject.SetActive(true);
                }
            }
            else
            {
                ComTran.transform.GetChild(4).gameObject.SetActive(false);
                ComTran.transform.GetChild(5).gameObject.SetActive(true);
                ComTran.transform.GetChild(3).gameObject.SetActive(false);
            }
        }
        else//主界面签到的
        {
            // In this branch no day is claimable: items are either waiting (child 3) or signed
            // (child 5), and the watch button is hidden.
            BaseDialog<CheckInDialog>.Instance._btnWatchForSign.gameObject.SetActive(false);
            if (_CheckInContent.num > signedDays)
            {
                ComTran.transform.GetChild(4).gameObject.SetActive(false);
                ComTran.transform.GetChild(5).gameObject.SetActive(false);
                ComTran.transform.GetChild(3).gameObject.SetActive(true);
            }
            else
            {
                ComTran.transform.GetChild(4).gameObject.SetActive(false);
                ComTran.transform.GetChild(5).gameObject.SetActive(true);
                ComTran.transform.GetChild(3).gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Sets the count and day label and picks the money or car image by Type, then always runs
    /// RefreshClickData. A subscription Type leaves both images as they were.
    /// </summary>
    public override void SetCom()
    {

        base.SetCom();

        if (_CheckInContent != null)
        {
            Count.text = _CheckInContent.Count.ToString();
            TheDayNum.text = _CheckInContent.TheNumDay;
            
            if (_CheckInContent.Type == (int)GOODSTYPE.consume)
            {
                ComTran.transform.Find("ImgMoney").gameObject.SetActive(true);
                ComTran.transform.Find("ImgCar").gameObject.SetActive(false);
            }
            if (_CheckInContent.Type == (int)GOODSTYPE.nonconsume)
            {
                ComTran.transform.Find("ImgMoney").gameObject.SetActive(false);
                ComTran.transform.Find("ImgCar").gameObject.SetActive(true);
                ComTran.transform.Find("ImgCar").GetChild(0).GetComponent<Image>().sprite = UtilsTools.LoadSprite(_CheckInContent.IconPath);

            }
        }
        else
        {
            Debug.Log("LorroFen set rechargecontent first");
        }
        // Assign SetCheckInContent before SetCom, because RefreshClickData reads _CheckInContent.
        RefreshClickData();
    }

    public override void Recycle()
    {
        base.Recycle();
    }

    private void OnClickBtn()
    {
        UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
        ///////发放奖励
        SignForReward();
    }

    public CheckInDataList SetCheckInContent
    {
        set
        {
            _CheckInContent = value;
        }
    }

    /// <summary>
    /// 签到获取奖励
    /// </summary>
    void SignForReward()
    {
        // Looks up the entry with the same Id in ContentManager's check-in table and grants from
        // that entry. If no entry matches, nothing is granted and no counter or visual changes.
        CheckInDataList _checContent = null;
        List<CheckInDataList> _checkInContents = ContentManager.Instance.DataToList<CheckInDataList>(ContentManager.Instance.DicCheckInContents);
        for (var i = 0; i < _checkInContents.Count; i++)
        {
            if (_checkInContents[i].Id == _CheckInContent.Id)
            {
                _checContent = _checkInContents[i];
                break;
            }
        }

        if (_checContent != null)
        {
            switch (_checContent.Type)
            {
                case (int)CheckInItem.GOODSTYPE.consume:
                    BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValueToFormat(6003003, _checContent.Count.ToString()));
                    SaveDataManager.Instance.AddMoney(_checContent.Count);
                    break;
                case (int)CheckInItem.GOODSTYPE.nonconsume:
                    // Vehicles are keyed by the entry Id: 3 unlocks 1002, 7 unlocks 1004 and 14
                    // unlocks 1006. Any other nonconsume Id grants nothing but still counts as a
                    // sign-in below.
                    switch (_checContent.Id)
                    {
                        case 3:
                            Debug.Log("解锁第一辆");
                            SaveDataManager.Instance.OwnVehicle(1002);//按照三辆车的解锁ID来解锁
                            break;
                        case 7:
                            Debug.Log("解锁第二辆");
                            SaveDataManager.Instance.OwnVehicle(1004);
                            break;
                        case 14:
                            Debug.Log("解锁第三辆");
                            SaveDataManager.Instance.OwnVehicle(1006);
                            break;
                    }
                    break;
                case (int)CheckInItem.GOODSTYPE.subscription:

                    break;
            }
            // For any matched entry, the counters advance and this item switches to child 5, so
            // the next RefreshClickData sees a higher signedDays.
            PlayerPrefsTools.AddForSignCountForMainMenuDialog();//直接存储当周的签到天数
            PlayerPrefsTools.AddAllSignCount();//当周加一存储累积签到的天数
            ComTran.transform.GetChild(4).gameObject.SetActive(false);
            ComTran.transform.GetChild(5).gameObject.SetActive(true);
            ComTran.transform.GetChild(3).gameObject.SetActive(false);
            PlayerPrefsTools.WeekNumIsAdd();//每周都得增加周数
            BaseDialog<CheckInDialog>.Instance._btnWatchForSign.gameObject.SetActive(false);
        }

    }
}
