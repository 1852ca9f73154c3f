/*
 * Declares a member-prompt dialog with text and join-button fields. Every lifecycle override and
 * OnBtnClick only forwards to the base class. ShowByAnim and HideByAnim have empty bodies, so
 * calling them neither shows nor hides the panel.
 */
using UnityEngine.UI;
/// <summary>
/// 尊爵会员提示界面
/// </summary>
public class StarDriverDialog : BaseDialog<StarDriverDialog>
{

    //标题
    private Text _txtTitle;
    private Text _txtTips;
    private Text _txtDes;
    private Text _txtMoneyAdditionInfo;
    private Text _txtUnlockStarCar;
    private Text _txtRemoveAd;
    private MultiImageButton _btnJoin;
    private Text _txtBtnJoin;
    /// <summary>
    /// 控件初始化
    /// </summary>
    public override void Init()
    {
        base.Init();

    }

    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();

    }

    public override void AfterShow()
    {
        base.AfterShow();
    }

  

    public override void AfterHide()
    {
        base.AfterHide();
     
    }
    #region 功能方法
    /// <summary>
    /// 显示并播放动画
    /// </summary>
    public void ShowByAnim()
    {


    }




    /// <summary>
    /// 播放动画并隐藏
    /// </summary>
    public void HideByAnim()
    {


    }


    //按钮点击事件
    protected override void OnBtnClick(Button btn)
    {
        // Only the base click handling runs; no button here is matched.
        base.OnBtnClick(btn);

    
    }



    #endregion
}
