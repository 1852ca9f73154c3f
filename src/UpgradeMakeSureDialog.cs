/*
 * Confirmation dialog for one vehicle property upgrade. ShowUpgradeInfo shows the window, fills
 * the icon, info, cost and gain texts for the property, and stores the cost and a callback.
 * Pressing upgrade compares the balance with that cost again. If money is short, the callback is
 * dropped, the window hides at once and the no-money dialog opens. Otherwise the callback runs
 * once and is cleared, and the window animates out with a sound and an inform message. Close only
 * animates out.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeMakeSureDialog : BaseDialog<UpgradeMakeSureDialog>
{
    private const string ICON_POWER_PATH = "Icon/Image_Icon_Upgrade_1";
    private const string ICON_CONTROL_PATH = "Icon/Image_Icon_Upgrade_2";
    private const string ICON_DURBALE_PATH = "Icon/Image_Icon_Upgrade_3";

    private const string ANIM_NAME_IN = "UI_Window_In";
    private const string ANIM_NAME_OUT = "UI_Window_Out";

    public delegate void UpgradeLogicHandle();

    /// <summary>
    /// Set by ShowUpgradeInfo and cleared on the upgrade path; closing leaves it in place until the
    /// next ShowUpgradeInfo replaces it.
    /// </summary>
    private UpgradeLogicHandle _upgradeHandle;

    private Text _txtTitle;
    private Text _txtPropertyAddition;
    private Image _iconProperty;
    private Text _txtInfo;
    private Text _txtCostTitle;
    private Text _txtCost;
    private Text _txtBtnUpgrade;
    private MultiImageButton _btnUpgrade;
    private Button _btnClose;

    private Animation _anim;

    /// <summary>
    /// Block layer that catches raycasts only while the window plays its out clip.
    /// </summary>
    private CanvasGroup _block;

    /// <summary>
    /// Copied in ShowUpgradeInfo and checked against the balance at confirm time, because the
    /// caller checks only the level before opening the dialog.
    /// </summary>
    private int _upgradeCost;

    /// <summary>
    /// 构造
    /// </summary>
    public UpgradeMakeSureDialog()
        : base()
    {

    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        base.Init();
        _txtTitle = PanelTran.Find("Window/TxtTitle/TxtTitle").GetComponent<Text>();
        _txtPropertyAddition = PanelTran.Find("Window/TxtAdd").GetComponent<Text>();
        _iconProperty = PanelTran.Find("Window/ImgIcon").GetComponent<Image>();
        _txtInfo = PanelTran.Find("Window/TxtInfo").GetComponent<Text>();
        _txtCostTitle = PanelTran.Find("Window/InfoPrice/TxtTitle").GetComponent<Text>();
        _txtCost = PanelTran.Find("Window/InfoPrice/TxtValue").GetComponent<Text>();
        _txtBtnUpgrade = PanelTran.Find("Window/BtnUpgrade/TxtBtn").GetComponent<Text>();
        _btnUpgrade = PanelTran.Find("Window/BtnUpgrade").GetComponent<MultiImageButton>();
        _btnClose = PanelTran.Find("Window/BtnClose").GetComponent<Button>();
        _block = PanelTran.Find("Block").GetComponent<CanvasGroup>();

        _anim = PanelTran.GetComponent<Animation>();
        _btnUpgrade.onClick.AddListener(() => { this.OnBtnClick(_btnUpgrade); });
        _btnClose.onClick.AddListener(() => { this.OnBtnClick(_btnClose); });

        AnimationEventLoader loader = AnimationEventLoader.BuildBind(_anim);
        // Hide runs when the out clip reaches this event, so HideByAnim leaves the window visible
        // until then.
        loader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1, Hide);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        // Releases the block on each show, undoing the true set by HideByAnim.
        _block.blocksRaycasts = false;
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

    /// <summary>
    /// 界面显示后，可以显示。
    /// </summary>
    public override void AfterShow()
    {
        base.AfterShow();
        _txtTitle.text = LanguageManager.Instance.GetValue(1017001);
        _txtCostTitle.text = LanguageManager.Instance.GetValue(1017005);
        _txtBtnUpgrade.text = LanguageManager.Instance.GetValue(1017003);
    }

    /// <summary>
    /// 界面隐藏后，需要回收处理。
    /// </summary>
    public override void AfterHide()
    {
        base.AfterHide();
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);

        if (btn == _btnClose)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            HideByAnim();
        }
        else if (btn == _btnUpgrade)
        {
            //如果金币不够消费
            if (SaveDataManager.Instance.Money < _upgradeCost)
            {
                _upgradeHandle = null;
                Hide();
                BaseDialog<NoMoneyTipsDialog>.Instance.Show();
                return;
            }

            // The callback runs before the handle is cleared and the out clip starts, so it runs
            // at most once per ShowUpgradeInfo.
            if (_upgradeHandle != null)
            {
                _upgradeHandle();
            }
            _upgradeHandle = null;

            HideByAnim();
            UISounds.Instance.PlaySound(UISounds.UISoundType.UpgradeSuccess);

            string upgradeInformText = LanguageManager.Instance.GetValue(1027005);
            BaseDialog<InformDialog>.Instance.ShowInformOnly(upgradeInformText);
        }
    }

    /// <summary>
    /// 显示升级确认信息
    /// </summary>
    public void ShowUpgradeInfo(VehiclePropertyType propertyType,int cost, string propertyAddition,UpgradeLogicHandle upgradeHandle)
    {
        // Show runs before the fields are filled; an unmatched property type leaves the previous
        // info text and icon in place.
        Show();
        _upgradeCost = cost;
        switch (propertyType)
        {
            case VehiclePropertyType.Power:
                _txtInfo.text = LanguageManager.Instance.GetValue(1017006);
                _iconProperty.sprite = UITools.LoadSprite(ICON_POWER_PATH);
                break;
            case VehiclePropertyType.Control:
                _txtInfo.text = LanguageManager.Instance.GetValue(1017007);
                _iconProperty.sprite = UITools.LoadSprite(ICON_CONTROL_PATH);
                break;
            case VehiclePropertyType.Durable:
                _txtInfo.text = LanguageManager.Instance.GetValue(1017008);
                _iconProperty.sprite = UITools.LoadSprite(ICON_DURBALE_PATH);
                break;
            default:
                break;
        }
        // The cost string is fed to a format entry, so the surrounding text follows the current
        // language.
        _txtCost.text = LanguageManager.Instance.GetValueToFormat(1017004,_upgradeCost.ToString());
        _txtPropertyAddition.text = propertyAddition;
        _upgradeHandle = upgradeHandle;
    }

    private void HideByAnim()
    {
        // The block catches input while the out clip plays, until the animation event hides the
        // window.
        _block.blocksRaycasts = true;
        _anim.Play(ANIM_NAME_OUT);
    }

}
