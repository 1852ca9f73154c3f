using System.Collections.Generic;
using CitySimulation;
using UnityEngine;
using UnityEngine.UI;

namespace Data.UI
{
    /// <summary>
    /// Garage tab of the main menu. It shows one vehicle of the vehicle table at a time as a preview
    /// model at the show point: an unowned one can be bought for its price (or names its check-in
    /// day), an owned one can be driven, and the shown vehicle's three properties can be upgraded.
    /// Only the car being driven can be repaired, since that is the car whose wear is live.
    /// </summary>
    public class GarageSubDialog : BaseSubDialog
    {
        private Text _txtName;
        private Text _txtUnlock;
        private Button _btnPrevious;
        private Button _btnNext;
        private Button _btnBuy;
        private Button _btnDrive;
        private Button _btnRepair;
        private List<BtnUpgradeVehicle> _listBtnUpgrades = new List<BtnUpgradeVehicle>();

        private List<VehicleContent> _listVehicleContents;
        private int _curIndex;

        public override void Init()
        {
            base.Init();
            _txtName = PanelTran.Find("TxtName").GetComponent<Text>();
            _txtUnlock = PanelTran.Find("TxtUnlock").GetComponent<Text>();
            _btnPrevious = BindButton("BtnPrevious");
            _btnNext = BindButton("BtnNext");
            _btnBuy = BindButton("BtnBuy");
            _btnDrive = BindButton("BtnDrive");
            _btnRepair = BindButton("BtnRepair");
            foreach (VehiclePropertyType propertyType in new[] { VehiclePropertyType.Power, VehiclePropertyType.Control, VehiclePropertyType.Durable })
            {
                BtnUpgradeVehicle btnUpgrade = new BtnUpgradeVehicle(PanelTran.Find("BtnUpgrade" + propertyType), propertyType);
                btnUpgrade.UpGradeSuccessEvent += RefreshShow;
                _listBtnUpgrades.Add(btnUpgrade);
            }
        }

        private Button BindButton(string path)
        {
            Button btn = PanelTran.Find(path).GetComponent<Button>();
            btn.onClick.AddListener(() => { OnBtnClick(btn); });
            return btn;
        }

        /// <summary>
        /// Opens on the car being driven; the drive car is hidden while its preview stands in.
        /// </summary>
        public override void AfterShow()
        {
            base.AfterShow();
            BaseSinglton<VehicleManager>.Instance.HideDriveVehicle();
            _listVehicleContents = ContentManager.Instance.DataToList<VehicleContent>(ContentManager.Instance.DicVehicleContents);
            _curIndex = _listVehicleContents.FindIndex(content => content.Id == SaveDataManager.Instance.CurDriveVehicleId);
            RefreshShow();
        }

        public override void AfterHide()
        {
            base.AfterHide();
            BaseSinglton<VehicleManager>.Instance.ClearExhibitionVehicle();
            BaseSinglton<VehicleManager>.Instance.CurVehicleData.SetVisble(true);
        }

        private void RefreshShow()
        {
            VehicleContent content = _listVehicleContents[_curIndex];
            VehicleInfo vehicleInfo = SaveDataManager.Instance.GetVehicleInfo(content.Id);
            bool isDriving = content.Id == SaveDataManager.Instance.CurDriveVehicleId;

            // The preview comes back hidden, away from the show point.
            VehicleData vehicleData = BaseSinglton<VehicleManager>.Instance.GetExhibitionVehicle(content.Id, null, null);
            PlayerData.Instance.CityConfig.CurVehicleShowPos.SetVehiclePos(vehicleData.transform);
            vehicleData.SetVisble(true);

            _txtName.text = content.Name;
            for (int i = 0; i < _listBtnUpgrades.Count; i++)
            {
                _listBtnUpgrades[i].SetBtnShow(vehicleInfo);
            }

            _btnBuy.gameObject.SetActive(!vehicleInfo.IsOwn && content.UnlockCondition == UnlockCondition.CostMoney);
            _btnBuy.transform.Find("TxtBtn").GetComponent<Text>().text = LanguageManager.Instance.GetValueToFormat(1011004, content.Price.ToString());
            _txtUnlock.gameObject.SetActive(!vehicleInfo.IsOwn && content.UnlockCondition == UnlockCondition.CheckIn);
            _txtUnlock.text = LanguageManager.Instance.GetValueToFormat(1011007, content.UnlockConditionParam);
            _btnDrive.gameObject.SetActive(vehicleInfo.IsOwn && !isDriving);
            _btnDrive.transform.Find("TxtBtn").GetComponent<Text>().text = LanguageManager.Instance.GetValue(1011005);
            _btnRepair.gameObject.SetActive(isDriving && BaseSinglton<VehicleManager>.Instance.CurVehicleImpact.CurSurplusDruablePercent < 1f);
            _btnRepair.transform.Find("TxtBtn").GetComponent<Text>().text = LanguageManager.Instance.GetValueToFormat(1011006, content.RepairCost.ToString());
        }

        protected override void OnBtnClick(Button btn)
        {
            base.OnBtnClick(btn);
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            VehicleContent content = _listVehicleContents[_curIndex];
            if (btn == _btnPrevious || btn == _btnNext)
            {
                int step = btn == _btnNext ? 1 : _listVehicleContents.Count - 1;
                _curIndex = (_curIndex + step) % _listVehicleContents.Count;
                RefreshShow();
            }
            else if (btn == _btnBuy && TryCutMoney(content.Price))
            {
                SaveDataManager.Instance.OwnVehicle(content.Id);
                RefreshShow();
            }
            else if (btn == _btnDrive)
            {
                // Closes every dialog, this menu too, and returns to driving in the chosen car.
                BaseSinglton<VehicleManager>.Instance.ChangeDriveVehicle(content.Id);
            }
            else if (btn == _btnRepair && TryCutMoney(content.RepairCost))
            {
                BaseSinglton<VehicleManager>.Instance.RepairVehicle(content.Id);
                RefreshShow();
            }
        }

        /// <summary>
        /// Charges the cost, or shows the no-money tips and charges nothing.
        /// </summary>
        private bool TryCutMoney(int cost)
        {
            if (SaveDataManager.Instance.Money < cost)
            {
                BaseDialog<NoMoneyTipsDialog>.Instance.Show(true);
                return false;
            }
            SaveDataManager.Instance.CutMoney(cost);
            return true;
        }
    }
}
