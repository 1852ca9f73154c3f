/*
 * Builds a recharge list from product data each time the panel opens, and offers a one-time
 * free-coin reward for watching a video ad. Init caches the child controls and binds OnAnimOutEnd
 * to time 1 of the out clip. AfterShow then rebuilds the item rows, rewires both buttons and
 * decides whether the video button is shown. Closing goes through HideByAnim, which plays the out
 * clip and leaves the actual Hide, plus an optional caller callback held in _hideAnimEndHandle, to
 * OnAnimOutEnd.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 充值界面
/// </summary>
public class RechargeDialog : BaseDialog<RechargeDialog>
{
    //动画片段名字常量
    private const string ANIM_NAME_IN = "UI_Window_In";
    private const string ANIM_NAME_OUT = "UI_Window_Out";
    /// <summary>
    /// Callback from the latest HideByAnim call, run after Hide when the out clip ends; it is null
    /// when the caller passes none, as the close button does.
    /// </summary>
    private OnAnimEventHandle _hideAnimEndHandle;

    //标题
    private Text _txtTitle;
    private Text _txtInfo;
    private Button _btnClose;
    private Button _btnWatchVideo;

    private Animation _anim;

    private Transform _rechargeItemContent;


    /// <summary>
    /// 控件初始化
    /// </summary>
    public override void Init()
    {
        base.Init();

        _rechargeItemContent = PanelTran.Find("Window/RechargeItemList");

        _txtTitle = PanelTran.Find("Window/Title/TxtTitle").GetComponent<Text>();    
        _txtInfo = PanelTran.Find("Window/TxtInfo").GetComponent<Text>();
        _btnClose = PanelTran.Find("Window/BtnClose").GetComponent<Button>();
        _btnWatchVideo = PanelTran.Find("_btnWatchVideo").GetComponent<Button>();

        _anim = PanelTran.GetComponent<Animation>();


        AnimationEventLoader loader = AnimationEventLoader.BuildBind(_anim);
        // Bound here in Init at time 1 of the out clip, so every HideByAnim ends in OnAnimOutEnd;
        // AfterShow does not touch this binding.
        loader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1f, OnAnimOutEnd);


    }
    public override void AfterShow()
    {
        base.AfterShow();

        //如过已经创建过了，需要销毁再创建
        if (_rechargeItemContent.childCount != 0)
        {
            // Destroy is deferred to the end of the frame, so childCount stays fixed while this
            // loop runs and every old row is reached; the old rows still exist while the new ones
            // are created below, and they disappear at frame end.
            for (int i = 0; i < _rechargeItemContent.childCount; i++)
            {
                GameObject.Destroy(_rechargeItemContent.GetChild(i).gameObject);
            }
        }

        _rechargeItemContent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(1093,109);

        //解析DIC
        List<AlneNorProduct> datas = ContentManager.Instance.DataToList<AlneNorProduct>(ContentManager.Instance.DicQiXunRechargeContents);
        
        for (int i = 0; i < datas.Count; i++)
        {
            Debug.Log(datas.Count);
            // Each product becomes one row parented under the list content, and its data is
            // assigned before SetCom is called on it.
            RechargeItem rechagreItem = new RechargeItem(UIComType.RechargeItem, _rechargeItemContent);
            rechagreItem.AlneNorSetRechargeContent = datas[i];
            rechagreItem.SetCom();
        }

        IsShowStoreFreebtn();

        _txtTitle.text = LanguageManager.Instance.GetValue(6003002);

        // AfterShow runs on every show, so listeners are removed first; otherwise each reopening
        // would add another listener and one click would run the handler several times.
        _btnClose.onClick.RemoveAllListeners();
        _btnClose.onClick.AddListener(() =>
        {
            OnBtnClick(_btnClose);
        });

        _btnWatchVideo.onClick.RemoveAllListeners();
        _btnWatchVideo.onClick.AddListener(() =>
        {
            OnBtnClick(_btnWatchVideo);
        });


        _txtInfo.gameObject.SetActive(false);

    }


 


    /// <summary>
    /// The free-coin button is visible only while a main-page video is available and the stored
    /// flag says the reward has not been taken; in any other case it is hidden.
    /// </summary>
    private void IsShowStoreFreebtn()
    {
        if (QiXunAdManager.Instance.HaveVideo(QiXunSdk.PAGE_MAIN) 
            && !PlayerPrefsTools.IsHaveTheStoreFreeCoinsCount())
        {
            _btnWatchVideo.gameObject.SetActive(true);
        }
        else
        {
            _btnWatchVideo.gameObject.SetActive(false);
        }
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);

        if (btn == _btnClose)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            HideByAnim();
        }
        else if (btn == _btnWatchVideo)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);

            // Availability is checked again at click time because it may have changed since
            // AfterShow; with no video, the click only plays the sound.
            if (QiXunAdManager.Instance.HaveVideo(QiXunSdk.PAGE_MAIN))
            {
                // In the completion callback the player gets GameConfig.TheStoreFreeCoinsCount
                // coins and a message showing that count. The flag is then stored as taken, and
                // IsShowStoreFreebtn hides the button.
                QiXunAdManager.Instance.PlayVideo(1, QiXunSdk.PAGE_MAIN, (onFinsh) =>
                {
                    BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValueToFormat(8002001, GameConfig.TheStoreFreeCoinsCount.ToString()), true);

                    SaveDataManager.Instance.AddMoney(GameConfig.TheStoreFreeCoinsCount);
                    PlayerPrefsTools.SetTheStoreFreeCoinsCount(true);
                    IsShowStoreFreebtn();
                });
            }

        }
    }

    /// <summary>
    /// 显示并播放动画
    /// </summary>
    public void ShowByAnim()
    {
        Show(true);
        _anim.Play(ANIM_NAME_IN);
    }

    /// <summary>
    /// 播放动画并隐藏
    /// </summary>
    public void HideByAnim(OnAnimEventHandle hideAnimEndHandle = null)
    {
        _hideAnimEndHandle = hideAnimEndHandle;

        _anim.Play(ANIM_NAME_OUT);
    }

    /// <summary>
    /// 动画播放结束，隐藏面板
    /// </summary>
    public void OnAnimOutEnd()
    {
        Hide();

        if (_hideAnimEndHandle != null)
        {
            _hideAnimEndHandle();
        }
    }

    public delegate void OnAnimEventHandle();
}
