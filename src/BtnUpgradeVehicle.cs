/*
 * Drives one property row (power, control or durability) of a vehicle upgrade panel. Each call to
 * the public SetBtnShow reads that property's level, value and next-level gain from a VehicleInfo,
 * picks one of three states, and redraws the texts, level cells, tip and icon. A click on the root
 * button runs UpgradeVehicle, which opens the confirmation dialog with a callback that charges
 * money, requests the upgrade and raises UpGradeSuccessEvent. SetBtnShow must run before the first
 * click, because the state and VehicleInfo it stores drive the cost lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BtnUpgradeVehicle
{
    public delegate void UpgradeSuccessHandle();

    /// <summary>
    /// Upgrade icon tint when no upgrade is offered: white with reduced alpha, so the icon dims
    /// rather than disappears.
    /// </summary>
    private static Color _colorIconUpLvDisVisble = new Color(1f, 1f, 1f, 0.29411766f);
    private static Color _colorIconUpLvVisble = Color.white;
    private static Color _normalPropertyColor = Color.white;
    private static Color _maxPropertyColor = new Color(1f, 0.5803922f, 0f, 1f);

    /// <summary>
    /// Raised inside the confirmation callback after the money is cut and the upgrade is requested;
    /// not raised when the dialog turns the purchase down for lack of money.
    /// </summary>
    public event UpgradeSuccessHandle UpGradeSuccessEvent;

    private Text _txtPropertyTitle;
    private Text _txtPropertyValue;
    private Text _txtNextLvPropertyAdd;
    private Image _iconUpLv;
    private GameObject _tipsUpgrade;
    private Transform _root;
    private MultiImageButton _btnUpgrade;

    private int _curLv;
    private int _maxLv;

    private Transform _levelLatticeItemContent;
    /// <summary>
    /// One cell per level, created under the LevelLatticeList child and reused across SetBtnShow
    /// calls; the count is resized to the max level each time.
    /// </summary>
    private List<LevelLatticeItem> _listLevelLatticeItems = new List<LevelLatticeItem>();

    private VehiclePropertyType _vehiclePropertyType;
    /// <summary>
    /// State from the last SetBtnShow call; UpgradeVehicle goes by it without re-reading the
    /// vehicle, so only a refresh updates it.
    /// </summary>
    private BtnState _btnState;
    /// <summary>
    /// Vehicle from the last SetBtnShow call; GetUpgradeCost and UpgradeVehicle both read it.
    /// </summary>
    private VehicleInfo _vehicleInfo;

    private enum BtnState
    {
        VehicleUnOwn,       //车状态-未解锁
        OwnUnderMaxLv,  //自行车状态-未满级
        OwnReachMaxLv,  //自行车状态-满级
    }

    /// <summary>
    /// Init runs at once, so the root must already hold the named children and a MultiImageButton;
    /// Transform.Find returns null for a missing path and the GetComponent call after it then
    /// throws.
    /// </summary>
    public BtnUpgradeVehicle(Transform root,VehiclePropertyType vehiclePropertyType)
    {
        _root = root;
        _vehiclePropertyType = vehiclePropertyType;
        Init();
    }

    private void Init()
    {
        _txtPropertyTitle = _root.Find("TxtName").GetComponent<Text>();
        _txtPropertyValue = _root.Find("TxtValue").GetComponent<Text>();
        _txtNextLvPropertyAdd = _root.Find("TxtValue/TxtUpgrade").GetComponent<Text>();
        _iconUpLv = _root.Find("ImgAdd").GetComponent<Image>();
        _tipsUpgrade = _root.Find("UpgradeTips").gameObject;
        _levelLatticeItemContent = _root.Find("LevelLatticeList");
        _btnUpgrade = this._root.GetComponent<MultiImageButton>();
        _btnUpgrade.onClick.AddListener(UpgradeVehicle);
    }

    /// <summary>
    /// Writes the three texts, then resizes the cells to exactly maxLv and marks the first curLv as
    /// complete; cells are added or recycled only at the end of the list, so existing cells keep
    /// their places.
    /// </summary>
    private void SetBtnShow(string propertyValue, string propertyTitle,string nextLvAdd,int curLv, int maxLv)
    {
        _txtPropertyTitle.text = propertyTitle;
        _txtPropertyValue.text = propertyValue;
        _txtNextLvPropertyAdd.text = nextLvAdd;
        //格子数比最大等级少，需要增加格子
        if (_listLevelLatticeItems.Count < maxLv)
        {
            // Example: 3 cells and maxLv 5 give a gap of 2, so two new cells are appended.
            int propertyLatticeCountDis = maxLv - _listLevelLatticeItems.Count;
            for (int i = 0; i < propertyLatticeCountDis; i++)
            {
                LevelLatticeItem levelLatticeItem = new LevelLatticeItem(UIComType.LevelLattic, _levelLatticeItemContent);
                _listLevelLatticeItems.Add(levelLatticeItem);
            }
        }
        //格子比最大等级多，需要隐藏多余格子
        else
        {
            // endIndex always works out to maxLv: with 7 cells and maxLv 5, indices 6 then 5 are
            // recycled and removed; with equal counts the loop does not run.
            int propertyLatticeCountDis = _listLevelLatticeItems.Count - maxLv;
            int endIndex = _listLevelLatticeItems.Count - propertyLatticeCountDis;
            for (int i = (_listLevelLatticeItems.Count - 1); i >= endIndex; i--)
            {
                _listLevelLatticeItems[i].Recycle();
                _listLevelLatticeItems.Remove(_listLevelLatticeItems[i]);
            }
        }
        //设置格子的显示
        for (int i = 0; i < _listLevelLatticeItems.Count; i++)
        {
            // Example: curLv 3 and maxLv 5 mark cells 0 to 2 complete and cells 3 and 4 empty; a
            // curLv above maxLv marks every cell.
            if (i < curLv)
            {
                _listLevelLatticeItems[i].SetCom(true);
            }
            else
            {
                _listLevelLatticeItems[i].SetCom(false);
            }
            _listLevelLatticeItems[i].SetVisble(true);
        }
    }

    public void SetBtnShow(VehicleInfo vehicleInfo)
    {
        _vehicleInfo = vehicleInfo;
        string propertyTitle=string.Empty;
        int curLv = 0;
        int maxLv = _vehicleInfo.MaxLv;
        int curPreviewValue = 0;
        int nextAdd = 0;
        switch (_vehiclePropertyType)
        {
            case VehiclePropertyType.Power:
                propertyTitle = LanguageManager.Instance.GetValue(1011001);
                curLv = _vehicleInfo.PowerLv;
                curPreviewValue = _vehicleInfo.CurPowerPreviewValue;
                nextAdd = _vehicleInfo.NextPowerLvAddition;
                break;
            case VehiclePropertyType.Control:
                propertyTitle = LanguageManager.Instance.GetValue(1011002);
                curLv = _vehicleInfo.ControlLv;
                curPreviewValue = _vehicleInfo.CurControlPreviewValue;
                nextAdd = _vehicleInfo.NextControlLvAddition;
                break;
            case VehiclePropertyType.Durable:
                propertyTitle = LanguageManager.Instance.GetValue(1011003);
                curLv = _vehicleInfo.DurableLv;
                curPreviewValue = _vehicleInfo.CurDurablePreviewValue;
                nextAdd = _vehicleInfo.NextDurableLvAddition;
                break;
            // An unmatched property type leaves the title empty and the level, value and gain at
            // 0.
            default:
                break;
        }

        //判定界面状态
        if (_vehicleInfo.IsOwn)
        {
            // Uses >=, so an owned vehicle at or above the cap counts as maxed; with MaxLv 0 it is
            // maxed at level 0.
            if (curLv>= maxLv)
            {
                _btnState = BtnState.OwnReachMaxLv;
            }
            else
            {
                _btnState = BtnState.OwnUnderMaxLv;
            }
        }
        else
        {
            _btnState = BtnState.VehicleUnOwn;
        }
        //设置界面
        switch (_btnState)
        {
            case BtnState.VehicleUnOwn:
                this.SetBtnShow(curPreviewValue.ToString(), propertyTitle,string.Empty, curLv, maxLv);
                _tipsUpgrade.SetActive(false);
                SetIconUpLvEffect(false);
                _txtPropertyValue.color = _normalPropertyColor;
                break;
            case BtnState.OwnUnderMaxLv:
                // The gain text appears whenever the level is below max, even when money is short;
                // only the tip and icon depend on affordability.
                string nextText = LanguageManager.Instance.GetValueToFormat(1011010,nextAdd.ToString());
                SetBtnShow(curPreviewValue.ToString(), propertyTitle, nextText, curLv, maxLv);
                // Money is read once per refresh, so the tip and icon follow balance changes only
                // when SetBtnShow runs again.
                if (CanUpgrade())
                {
                    _tipsUpgrade.SetActive(true);
                    SetIconUpLvEffect(true);
                }
                else
                {
                    _tipsUpgrade.SetActive(false);
                    SetIconUpLvEffect(false);
                }
                _txtPropertyValue.color = _normalPropertyColor;
                break;
            case BtnState.OwnReachMaxLv:
                SetBtnShow(curPreviewValue.ToString(), propertyTitle, string.Empty, curLv, maxLv);
                _tipsUpgrade.SetActive(false);
                SetIconUpLvEffect(false);
                _iconUpLv.gameObject.SetActive(true);
                _iconUpLv.gameObject.SetActive(true);
                _txtPropertyValue.color = _maxPropertyColor;
                break;
            default:
                break;
        }
    }

    private int GetUpgradeCost(VehiclePropertyType propertyType)
    {
        switch (propertyType)
        {
            case VehiclePropertyType.Power:
                return _vehicleInfo.NextUpGradePowerLvCost();
            case VehiclePropertyType.Control:
                return _vehicleInfo.NextUpGradeControlLvCost();
            case VehiclePropertyType.Durable:
                return _vehicleInfo.NextUpGradeDurableLvCost();
            default:
                break;
        }
        return 0;
    }

    private bool CanUpgrade()
    {
        return SaveDataManager.Instance.Money >= GetUpgradeCost(_vehiclePropertyType);
    }

    /// <summary>
    /// 升级车辆
    /// </summary>
    public void UpgradeVehicle()
    {
        // Only the state is checked here, not money; the confirmation dialog compares the balance
        // with the cost before it runs the callback.
        if (_btnState!= BtnState.OwnUnderMaxLv)
        {
            Debug.Log("不满足升级条件状态");
            return;
        }
        int cost = GetUpgradeCost(_vehiclePropertyType);
        int vehicleId = _vehicleInfo.Id;
        // The cost and the vehicle are captured now and used in the callback, so the charged amount
        // and the upgraded vehicle match the displayed ones even if the vehicle changes before
        // confirming.
        BaseDialog<UpgradeMakeSureDialog>.Instance.ShowUpgradeInfo(_vehiclePropertyType,cost, _txtNextLvPropertyAdd.text, () =>
        {
            // Money is cut before the upgrade request, and the event is raised only after both.
            SaveDataManager.Instance.CutMoney(cost);
            BaseSinglton<CitySimulation.VehicleManager>.Instance.UpGradeVehicle(vehicleId,_vehiclePropertyType);
            if (UpGradeSuccessEvent!=null)
            {
                UpGradeSuccessEvent();
            }
        });
    }

    /// <summary>
    /// Only the tint changes, to full white or to the dimmed white; the icon object is not hidden
    /// here.
    /// </summary>
    private void SetIconUpLvEffect(bool isVisble)
    {
        if (isVisble)
        {
            _iconUpLv.color = _colorIconUpLvVisble;
        }
        else
        {
            _iconUpLv.color = _colorIconUpLvDisVisble;
        }
    }
}
