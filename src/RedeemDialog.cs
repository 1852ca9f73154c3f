/*
 * Shows a code-entry window that sends the typed code to the ad manager's Redeem call. On success,
 * it completes the purchase for the returned product id and shows a toast. Init only caches
 * controls. AfterShow sets the localized texts, rebinds the out-clip end event and rewires the
 * close and redeem buttons on every show. Closing plays the out clip, whose event at time 1 calls
 * Hide.
 */
using UnityEngine.UI;
using UnityEngine;
/// <summary>
/// 兑换码弹窗
/// </summary>
public class RedeemDialog : BaseAdDialog<RedeemDialog>
{
    //动画片段名字常量
    private const string ANIM_NAME_IN = "UI_Window_In";
    private const string ANIM_NAME_OUT = "UI_Window_Out";


    //标题
    private Text _txtTitle;
    private Text _txtInputTips;
    private Text _txtYunBuTips;
    private Text _txtRedeemBtn;

    private InputField _inputCode;


    /// 按钮对象集合
    private MultiImageButton _btnRedeem;
    private Button _btnClose;

    private Animation _anim;


    /// <summary>
    /// 控件初始化
    /// </summary>
    public override void Init()
    {
        base.Init();

        _txtTitle = PanelTran.Find("Window/Title/TxtTitle").GetComponent<Text>();
        _txtInputTips = PanelTran.Find("Window/InputField/TxtRedeem").GetComponent<Text>();
        _txtYunBuTips = PanelTran.Find("Window/TxtYunBuTips").GetComponent<Text>();
        _inputCode = PanelTran.Find("Window/InputField").GetComponent<InputField>();
        _txtRedeemBtn = PanelTran.Find("Window/BtnRedeem/TxtBtn").GetComponent<Text>();
        _anim = PanelTran.GetComponent<Animation>();

        _btnClose = PanelTran.Find("Window/BtnClose").GetComponent<Button>();
        _btnRedeem = PanelTran.Find("Window/BtnRedeem").GetComponent<MultiImageButton>();

    }

    public override void AfterShow()
    {
        base.AfterShow();

        _txtTitle.text = LanguageManager.Instance.GetValue(1024001);
        _txtInputTips.text = LanguageManager.Instance.GetValue(1024002);
        _txtRedeemBtn.text = LanguageManager.Instance.GetValue(1024003);
        _txtYunBuTips.text = LanguageManager.Instance.GetValue(1024004);



        //动画结束事件
        AnimationEventLoader loader = AnimationEventLoader.BuildBind(_anim);
        // This runs on every show, so the out clip's events are cleared before OnAnimOutEnd is
        // added again at time 1.
        loader.ClearAnimationEvent(_anim.GetClip(ANIM_NAME_OUT));
        loader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1f, OnAnimOutEnd);

        //按钮监听
        _btnClose.onClick.RemoveAllListeners();
        _btnClose.onClick.AddListener(() =>
        {
            OnBtnClick(_btnClose);
        });


        // Removing listeners before adding keeps a single handler per button across repeated
        // shows.
        _btnRedeem.onClick.RemoveAllListeners();
        _btnRedeem.onClick.AddListener(() =>
        {
            OnBtnClick(_btnRedeem);
        });
    }





    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();
        // Stops any in or out clip still playing when the canvas is hidden; the null check covers
        // the case where _anim has not been set.
        if (_anim != null)
        {
            _anim.Stop();
        }
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }
    #region  功能方法

    #region 动画相关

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
    public void HideByAnim()
    {
        _anim.Play(ANIM_NAME_OUT);
    }

    private void OnAnimOutEnd()
    {
        Hide();
    }
    #endregion

    #region 按钮点击

    /// <summary>
    /// Both branches play the click sound first. Close leaves the actual hide to the out-clip
    /// event, and redeem passes the input text as typed.
    /// </summary>
    void OnBtnClick(Button btn)
    {
        if (btn == _btnClose)
        {
            //音效
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);

            HideByAnim();

        }
        else if (btn == _btnRedeem)
        {

            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);


            // Only this success callback is passed. It receives a product id, reports it to
            // InPurchaseManager as a successful purchase, then shows a localized toast.
            YunBuAdManager.Instance.Redeem(_inputCode.text, (productID) =>
            {
                //领取成功后回调
                BaseSinglton<InPurchaseManager>.Instance.PurchaseResult(productID, true);
                YunBuAdManager.Instance.ShowToast(LanguageManager.Instance.GetValue(8001001));
            });
        }
    }
    #endregion


    #endregion
}
