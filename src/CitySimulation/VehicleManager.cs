/*
 * Keeps the player's drivable vehicle and any showroom vehicles, each cached by vehicle id in its
 * own dictionary, and routes input, cameras, engine sound, durability and the rescue cooldown to
 * the one being driven. Init loads the saved current vehicle, so it must run before any Cur*
 * property, since they all dereference _curVehicleData. Switching vehicles saves the old one's
 * durability, stores the new id, loads or reuses the new vehicle, places it, binds it through
 * DriveCurVehicle and destroys the other cached drive vehicles. Upgrade and repair write the save
 * data first, then reload the current vehicle's properties.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace CitySimulation{
	public class VehicleManager : BaseSinglton<VehicleManager> 
	{
		#region 事件机制
		public delegate void OnStartLoadVehicleHandle();
		/// <summary>
		/// Replaced on every GetExhibitionVehicle call, but invoked only when the requested
		/// exhibition vehicle has to be created.
		/// </summary>
		private OnStartLoadVehicleHandle _onStartLoadVehicleHandle;

		public delegate void OnVehicleLoadCompeleteHandle();
		private OnVehicleLoadCompeleteHandle _onVehicleLoadCompeleteHandle;

		public delegate void OnRescueServiceCoolDownEventHandle();
		/// <summary>
		/// Raised by ResetRescueService when the rescue cooldown timer fires.
		/// </summary>
		public	OnRescueServiceCoolDownEventHandle	OnRescueServiceCoolDownEvent;
		#endregion

		/// <summary>
		/// Added to this GameObject in Init; DriveVehicle retargets it to the controller and
		/// gearbox it is given.
		/// </summary>
		public	CarPhoneInput 	CarPhoneInput;

		/// <summary>
		/// 封装VehicleId与VehicleObj
		/// </summary>
		public Dictionary<int, VehicleData> DicVehicleData = new Dictionary<int, VehicleData>();

		/// <summary>
		/// 展示用的VehicleData
		/// </summary>
		public Dictionary<int, VehicleData> DicExhibitionVehicleData = new Dictionary<int, VehicleData>();

		#region 关于当前车辆属性与状态
		/// <summary>
		/// Set by Init and ChangeDriveVehicle from LoadCurDriveVehicle; it is also a value in
		/// DicVehicleData and the only entry ClearUselessDriveVehicle keeps.
		/// </summary>
		private VehicleData _curVehicleData = null;

		public	DriveState		CurDriveState;

		public	bool			HaveFastenBelt;

		/// <summary>
		/// 是否可以呼叫救援服务
		/// </summary>
		public	bool			CanCallResuceService;

		/// <summary>
		/// 救援服务的等待时间
		/// </summary>
		public	float			ResuceServiceWaitTime
		{
			// Reads the remaining time from the running cooldown timer; it is 0 before
			// RescueCurVehicle starts one and after ResetRescueService clears the handle.
			get
			{
				if (this._resuceServiceDelayHandle != null)
				{
					return this._resuceServiceDelayHandle.WaitTime;
				}
				return 0f;
			}
		}

		/// <summary>
		/// 计时器
		/// </summary>
		private	TimerManager.DelayHandleInstance	_resuceServiceDelayHandle;
			
		/// <summary>
		/// Assigned in DriveVehicle, so it holds whichever controller was last passed there, not
		/// necessarily the current vehicle's.
		/// </summary>
		public EVP.VehicleController CurrentCar;

		/// <summary>
		/// 当前驾驶车辆对象
		/// </summary>
		/// <value>The cur drive vehicle.</value>
		public GameObject CurDriveVehicleObj
		{
			get
			{
				return _curVehicleData.VehicleObj;
			}
		}

		/// <summary>
		/// 当前驾驶车辆控制器
		/// </summary>
		/// <value>The current vehicle controller.</value>
		public EVP.VehicleController CurVehicleController
		{
			get
			{
				return _curVehicleData.VehicleController;
			}
		}

		/// <summary>
		/// 当前车变速箱
		/// </summary>
		/// <value>The current gear box.</value>
		public	GearBox	CurGearBox
		{
			get
			{
				return _curVehicleData.GearBox;
			}
		}

		/// <summary>
		/// 当前驾驶的车相关数据
		/// </summary>
		/// <value>The current vehicle data.</value>
		public VehicleData CurVehicleData
		{
			get
			{
				return this._curVehicleData;
			}
		}

		/// <summary>
		/// 当前车的VehicleIpact
		/// </summary>
		/// <value>The current vehicle impact.</value>
		public VehicleImpact CurVehicleImpact
		{
			get
			{
				return _curVehicleData.VehicleImpact;
			}
		}
		#endregion

		/// <summary>
		/// Order matters: the input component must exist before driving, and _curVehicleData must
		/// be set before FlameoutCurVehicle reads CurVehicleData.
		/// </summary>
		public override void Init ()
		{
			//创建托管Input
			CarPhoneInput = this.gameObject.AddComponent<CarPhoneInput>();

			//加载当前用户所使用的车
			this._curVehicleData = LoadCurDriveVehicle();

			//默认开始的时候可以救援
			CanCallResuceService = true;

			SetDriveState(DriveState.Free);

			//默认关闭引擎
			FlameoutCurVehicle();
		}

		public override void Build ()
		{
		}

		#region Create VehicleObj

		/// <summary>
		/// Instantiates the prefab named by the vehicle's content entry and returns its
		/// VehicleData, initialised with the id and hidden; callers pick drive or exhibition setup
		/// and cache it.
		/// </summary>
		private VehicleData CreateaVehicle(int vehicleId)
		{
			VehicleContent vehicleContent = UtilsTools.FindVehicleContent(vehicleId);

			//获取路径与id
			string prefabPath = vehicleContent.PrefabPath;

			//加载方式车辆
			GameObject vehicle = UtilsTools.LoadGameObject(prefabPath);

			//获取数据组件
			VehicleData vehicleData = vehicle.GetComponent<VehicleData>();

			vehicleData.Init(vehicleId);
			vehicleData.SetVisble(false);

			return vehicleData;
		}

		#endregion

		#region DriveVehicle

		/// <summary>
		/// 加载驾驶车辆
		/// </summary>
		/// <param name="VehicleId">Vehicle identifier.</param>
		public VehicleData LoadDriveVehicle(int vehicleId)
		{
			// A cache hit returns the existing instance, so repeated calls with one id reuse a
			// single GameObject.
			if (DicVehicleData.ContainsKey(vehicleId)) 
			{
				return DicVehicleData[vehicleId];
			}

			VehicleData vehicleData = CreateaVehicle(vehicleId);

			//设置为驾驶车辆的类型，从驾驶童工读取数据
			vehicleData.InitSettingVehicle(VehicleData.VehicleDataType.ForDrive);

			DicVehicleData.Add(vehicleId, vehicleData);

			return DicVehicleData[vehicleId];
		}

		/// <summary>
		/// 加载当前"用户正在使用的车"
		/// </summary>
		/// <param name="VehicleId">Vehicle identifier.</param>
		public VehicleData LoadCurDriveVehicle()
		{
			return LoadDriveVehicle(SaveDataManager.Instance.CurDriveVehicleId);
		}

		/// <summary>
		/// 驾驶当前车辆
		/// </summary>
		public void DriveCurVehicle()
		{
			// Without a controller or gearbox there is nothing to bind input or camera to, so
			// nothing is changed.
			if(CurVehicleController == null || CurGearBox == null)
			{
				return;
			}

			VehicleContent vehicleContent = UtilsTools.FindVehicleContent(this._curVehicleData.VehicleId);
			// The camera view settings are looked up through the vehicle content's CameraConfigId.
			CameraViewConfigContent cameraConfigContent = UtilsTools.FindCameraViewConfigContent(vehicleContent.CameraConfigId);

			//带着车相机开
			DriveVehicle(CurVehicleController, CurGearBox, cameraConfigContent);

			//重新加载车的参数
			RefreshCurVehicleProperty();

			// Impact is opened only after RefreshCurVehicleProperty has loaded durability, so
			// collisions count against the restored totals.
			this._curVehicleData.VehicleImpact.OpenImpact();
		}

		/// <summary>
		/// 驾驶特定车辆
		/// </summary>
		/// <param name="vehicleController">Vehicle controller.</param>
		/// <param name="gearBox">Gear box.</param>
		/// <param name="cameraConfigContent">Camera config content.</param>
		public void DriveVehicle(EVP.VehicleController vehicleController, GearBox gearBox, CameraViewConfigContent cameraConfigContent)
		{
			//控制车辆
			CarPhoneInput.Target = vehicleController;
			CarPhoneInput.GearBox = gearBox;

			//车辆相机
			BaseSinglton<CameraManager>.Instance.CameraFollowDrive.ChangeTarget(vehicleController, cameraConfigContent);
			CurrentCar = vehicleController;

			BaseSinglton<CameraManager>.Instance.Projector_CameraFollow.ChangeTarget(vehicleController);

			//打开相机
			BaseSinglton<CameraManager>.Instance.CameraFollowDrive.SetVisble(true);
			BaseSinglton<CameraManager>.Instance.CameraFollowDrive.OpenRender();
		}

		/// <summary>
		/// 改变当前驾驶的车辆Id
		/// </summary>
		/// <param name="vehicleId">Vehicle identifier.</param>
		public void ChangeDriveVehicle(int vehicleId)
		{
			//关闭所有弹窗
			UIManager.Instance.HideAllDialog();

			//panding一个loading点
			LoadingPoint lodingPoint = BaseDialog<LoadingResDialog>.Instance.PaddingLodingPoint();

			//停车，到P档
			StopCurVehicleToGearP();

			// The old vehicle is stopped and silenced, and its impact closed, before its
			// durability is saved, so neither collisions nor the per-frame wear in Update change
			// the value after it is stored.
			this.FlameoutCurVehicle();

			//车辆耐久度，对当前车取消撞击系统
			this._curVehicleData.VehicleImpact.CloseImpact();
			//保存耐久信息
			this._curVehicleData.VehicleImpact.SaveDurableInfo();

			//保存车为当前车
			SaveDataManager.Instance.SetCurDriveVehicle(vehicleId);

			//刷新当前车
			this._curVehicleData = LoadCurDriveVehicle();

			//重置车位置
			PlayerData.Instance.CityConfig.RandomVehiclePos();
			// The new vehicle is moved to the city's CurVehicleShowPos right after
			// RandomVehiclePos runs.
			PlayerData.Instance.CityConfig.CurVehicleShowPos.SetVehiclePos(this._curVehicleData.transform);

			//启动车辆
			DriveCurVehicle();

			//开启可见
			this._curVehicleData.SetVisble(true);

			// Called again after DriveCurVehicle so the new vehicle starts with engine sound and
			// tail gas stopped and HaveFastenBelt false.
			this.FlameoutCurVehicle();

			//更新必须的东西
			ClearUselessDriveVehicle();

			// The loading point completes only after the other drive vehicles have been destroyed.
			lodingPoint.CompeletePoint(null);

			//显示控制UI
			BaseDialog<ControlDialog>.Instance.Show(true, 0);
		}

		public	void	HideDriveVehicle()
		{
			// Hides every cached drive vehicle, the current one included.
			foreach(var pair in DicVehicleData)
			{
				pair.Value.SetVisble(false);
			}
		}

		/// <summary>
		/// 删除无用驾驶车辆
		/// </summary>
		private void ClearUselessDriveVehicle()
		{
			// Works on a copy because removing from DicVehicleData while enumerating it would
			// throw. Example: a cache of ids 3, 7, 9 with current 7 ends with only 7; 3 and 9 are
			// hidden and their GameObjects destroyed.
			List<VehicleData> allVDataList = DicVehicleData.Values.ToList();

			// Walking backward means removing index i from the list does not shift any index still
			// to be visited.
			for (int i = allVDataList.Count - 1; i >= 0; i--)
			{
				if (allVDataList[i].VehicleId == this._curVehicleData.VehicleId)
				{
					continue;
				}

				VehicleData delVData = allVDataList[i];

				DicVehicleData.Remove(allVDataList[i].VehicleId);

				allVDataList.Remove(allVDataList[i]);

				//隐藏GameObject
				delVData.SetVisble(false);

				//销毁对象
				GameObject.Destroy(delVData.VehicleObj);
			}
		}

		/// <summary>
		/// 刷新当前车的Property(需要在改变了升级状态或者车的初始数值发生变化时使用该方法)
		/// </summary>
		public void RefreshCurVehicleProperty()
		{
			// Builds a property config from the saved power and control levels and applies it,
			// then reloads durability, which reapplies the breakdown penalty when the saved
			// durability is zero.
			if(this._curVehicleData != null)
			{
				//根据数据恢复车辆属性
				VehicleInfo vehicleInfo = SaveDataManager.Instance.GetVehicleInfo(this._curVehicleData.VehicleId);
				VehicleContent vehicleContent = UtilsTools.FindVehicleContent(this._curVehicleData.VehicleId);
				VehiclePropertyConfig vehiclePropertyConfig = new VehiclePropertyConfig(vehicleContent, vehicleInfo.PowerLv, vehicleInfo.ControlLv);

				this._curVehicleData.VehicleController.SetVehicleProperty(vehiclePropertyConfig);

				this._curVehicleData.VehicleImpact.LoadDurableInfo();
			}
		}

		#endregion

		#region Exhibition Method

		/// <summary>
		/// 尝试获取一辆Exhibit(展出)车
		/// </summary>
		/// <param name="VehicleId">Vehicle identifier.</param>
		/// <param name="compeletHandle">Compelet handle.</param>
		private bool TryGetExhibitionVehicle(int vehicleId, out VehicleData vehicleData)
		{
			// Lookup only; a missing id yields null and false without creating anything.
			if (DicExhibitionVehicleData.ContainsKey(vehicleId)) {
				vehicleData = DicExhibitionVehicleData[vehicleId];
				return true;
			}

			vehicleData = null;
			return false;
		}

		#endregion
		#region Method

		/// <summary>
		/// 更改当前的驾驶状态
		/// </summary>
		/// <param name="driveState">Drive state.</param>
		public	void	SetDriveState(DriveState driveState)
		{
			CurDriveState = driveState;
		}

		public void SetCurVehiclePosition(Vector3 position)
		{
			this.CurVehicleController.transform.position = position;
		}

		public void SetCurVehicleRotation(Vector3 eulerAngles)
		{
			this.CurVehicleController.transform.eulerAngles = eulerAngles;
		}

		/// <summary>
		/// 让当前车猝停并进入P档
		/// </summary>
		public void StopCurVehicleToGearP()
		{
			// The controller is stopped first, then brake feedback ends and the gear goes to P;
			// the dialog calls run only while ControlDialog is visible.
			this.CurVehicleController.StopVehicle();

			//主动停止刹车震动
			if (BaseDialog<ControlDialog>.Instance.IsVisble)
			{
				BaseDialog<ControlDialog>.Instance.TryStopBrake();
			}

			//进入P挡
			this.CurGearBox.ChangeGearSelector(TransmissionGearSelector.P);

			//嫌慢直接刷新
			if (BaseDialog<ControlDialog>.Instance.IsVisble)
			{
				BaseDialog<ControlDialog>.Instance.SyncGearBoxShow();
			}
		}

		/// <summary>
		/// 任务结束回到自由驾驶的状态
		/// </summary>
		public	void	MissionBackFreeDriver()
		{
			//停车挂P挡
			BaseSinglton<VehicleManager>.Instance.StopCurVehicleToGearP();

			SetDriveState(DriveState.Free);

			//去除警报灯和声音
			this.CurVehicleData.VehicleLight.CloseAlarmLight();
			// Alarm light and alarm sound are cleared on the current vehicle when a mission
			// returns to free driving.
			this.CurVehicleData.AudioController.StopAlarmSound();

			//将镜头移动到车的前方
			BaseSinglton<CameraManager>.Instance.CameraFollowDrive.ResetCameraPosToLookVehicle();
		}

		#endregion

		/// <summary>
		/// 获取一辆展示用的车
		/// </summary>
		/// <returns>The exhibition vehicle.</returns>
		/// <param name="vehicleId">Vehicle identifier.</param>
		/// <param name="startLoadHandle">Start load handle.</param>
		/// <param name="compeleteHandle">Compelet handle.</param>
		public VehicleData GetExhibitionVehicle(int vehicleId, OnStartLoadVehicleHandle startLoadHandle, OnVehicleLoadCompeleteHandle compeleteHandle)
		{
			//隐藏掉所有的其他Exhitibit
			HideExhibitionVehicle ();

			VehicleData vehicleData = null;

			//分配事件
			_onStartLoadVehicleHandle = startLoadHandle;
			// Handlers are stored even on a cache hit, but they fire only around
			// LoadExhibitionVehicle below.
			_onVehicleLoadCompeleteHandle = compeleteHandle;

			//获取事件
			if (TryGetExhibitionVehicle(vehicleId, out vehicleData))
			{
				// A cached vehicle comes back still hidden by HideExhibitionVehicle above.
				return vehicleData;
			}

			//如果没有这辆车，触发开始加载车的事件
			if (_onStartLoadVehicleHandle != null)
			{
				_onStartLoadVehicleHandle();
			}

			// Loading runs between the start and complete handlers in the same call, so both fire
			// on the same frame.
			vehicleData = LoadExhibitionVehicle(vehicleId);

			//触发完成加载车的事件
			if(_onVehicleLoadCompeleteHandle != null)
			{
				_onVehicleLoadCompeleteHandle();
			}

			return vehicleData;
		}

		/// <summary>
		/// 加载Exhibition(展出)车辆
		/// </summary>
		/// <param name="VehicleId">Vehicle identifier.</param>
		private VehicleData LoadExhibitionVehicle(int vehicleId)
		{
			if (DicExhibitionVehicleData.ContainsKey(vehicleId)) {
				return DicExhibitionVehicleData[vehicleId];
			}

			VehicleData vehicleData = CreateaVehicle(vehicleId);

			//设置为展出车辆的类型
			vehicleData.InitSettingVehicle(VehicleData.VehicleDataType.ForExhibition);

			// Cached by id, so a later GetExhibitionVehicle with this id returns this instance
			// without the load handlers.
			DicExhibitionVehicleData.Add(vehicleId, vehicleData);

			return DicExhibitionVehicleData[vehicleId];
		}

		/// <summary>
		/// 清理无用的展出车辆
		/// </summary>
		public	void	ClearExhibitionVehicle()
		{
			// Removes one entry and destroys its GameObject, then recurses until the dictionary is
			// empty; recursion depth equals the number of cached exhibition vehicles.
			if(DicExhibitionVehicleData.Count > 0)
			{
				VehicleData vehicleData = DicExhibitionVehicleData.Values.First();
				DicExhibitionVehicleData.Remove(vehicleData.VehicleId);

				//删车
				GameObject.Destroy(vehicleData.VehicleObj);

				//尾递归
				ClearExhibitionVehicle();
			}
		}

		/// <summary>
		/// 隐藏展出用的车
		/// </summary>
		public	void	HideExhibitionVehicle()
		{
			foreach(var pair in DicExhibitionVehicleData)
			{
				pair.Value.SetVisble(false);
			}
		}

		/// <summary>
		/// 修理车辆的变形
		/// </summary>
		/// <param name="vehicleId">Vehicle identifier.</param>
		public	void	RepairVehicleDamage(int vehicleId)
		{
			//若存在该车辆
			if(DicVehicleData.ContainsKey(vehicleId))
			{
				// Ids not in the drive cache are ignored.
				DicVehicleData[vehicleId].VehicleDamage.QuickRepair();
			}
		}

		/// <summary>
		/// Runs only when vehicleId is in DicVehicleData; the steps then act on the current
		/// vehicle: stop in P, flameout, move to the show position, reset the camera, repair
		/// deformation and reload properties from the just-updated save data.
		/// </summary>
		private void TryRefreshCurVehicleInfo(int vehicleId)
		{
			//若出现的是当前的驾驶车辆并且存在该车辆
			if (DicVehicleData.ContainsKey(vehicleId))
			{
				//停车挂P档
				this.StopCurVehicleToGearP();

				this.FlameoutCurVehicle();

				//立马复位为打算升级的车辆
				PlayerData.Instance.CityConfig.CurVehicleShowPos.SetVehiclePos(this._curVehicleData.transform);

				//镜头复位
				BaseSinglton<CameraManager>.Instance.CameraFollowDrive.ResetCameraPosToLookVehicle();

				//修车
				this._curVehicleData.VehicleDamage.QuickRepair();

				//立马提高车的性能
				RefreshCurVehicleProperty();
			}
		}

		/// <summary>
		/// 对车进行升级
		/// </summary>
		/// <param name="vehicleId">Vehicle identifier.</param>
		public	void	UpGradeVehicle(int vehicleId, VehiclePropertyType vehiclePropertyType)
		{
			// Saving first lets RefreshCurVehicleProperty read the new level.
			SaveDataManager.Instance.UpGradeVehicle(vehicleId, vehiclePropertyType);

			//尝试刷新车辆信息
			TryRefreshCurVehicleInfo(vehicleId);
		}

		/// <summary>
		/// 修车
		/// </summary>
		/// <param name="vehicleId">Vehicle identifier.</param>
		public	void	RepairVehicle(int vehicleId)
		{
			// The save is updated first so the refresh reloads the repaired durability.
			SaveDataManager.Instance.RepairVehicle(vehicleId);

			//尝试刷新车辆信息
			TryRefreshCurVehicleInfo(vehicleId);
		}

		/// <summary>
		/// 熄火当前车
		/// </summary>
		public	void	FlameoutCurVehicle()
		{
			// The belt flag follows the engine: false here, set true in LaunchVehicle.
			HaveFastenBelt = false;
			this.CurVehicleData.AudioController.StopVehicleSound();
			this.CurVehicleData.VehicleEffect.StopTailGas();
		}

		/// <summary>
		/// 启动当前车
		/// </summary>
		public	void	LaunchVehicle()
		{
			HaveFastenBelt = true;
			this.CurVehicleData.AudioController.PlayVehicleSound();
			this.CurVehicleData.VehicleEffect.PlayTailGas();
		}

		/// <summary>
		/// 存储当前车的损伤
		/// </summary>
		public	void	SaveCurVehicleDurableInfo()
		{
			// Without a current vehicle there is nothing to save, so this is skipped.
			if(this._curVehicleData != null)
			{
				this._curVehicleData.VehicleImpact.SaveDurableInfo();
			}
		}

		/// <summary>
		/// 救援当前车
		/// </summary>
		public	void	RescueCurVehicle()
		{
			//创建loadingUI
			LoadingPoint lodingPoint = BaseDialog<LoadingResDialog>.Instance.PaddingLodingPoint();

			//寻找最近的救援点，获取到
			Transform target = PlayerData.Instance.CityConfig.FindNearlyRescuePos(this.CurVehicleData.transform);

			//猝停
			StopCurVehicleToGearP();

			//修改方位
			this.CurVehicleData.transform.rotation = target.rotation;
			// The vehicle is stopped before rotation and position are copied from the nearest
			// rescue point, so it does not carry speed into the new spot.
			this.CurVehicleData.transform.position = target.position;

			//重置相机
			BaseSinglton<CameraManager>.Instance.CameraFollowDrive.ResetCameraPosToLookVehicle();

			//删除Loading
			lodingPoint.CompeletePoint(null);

			//开CD
			CanCallResuceService = false;
			// The cooldown lasts GameConfig.RESCUE_SERVICE_DELAY; the stored handle lets
			// ResuceServiceWaitTime report the time left until ResetRescueService fires.
			_resuceServiceDelayHandle = TimerManager.Instance.AddDelayInvoke(GameConfig.RESCUE_SERVICE_DELAY, ResetRescueService);
		}

		/// <summary>
		/// CD完成，重置救援服务
		/// </summary>
		private	void	ResetRescueService()
		{
			CanCallResuceService = true;

			// Clearing the handle makes ResuceServiceWaitTime read 0 again.
			_resuceServiceDelayHandle = null;

			if(OnRescueServiceCoolDownEvent != null)
			{
				OnRescueServiceCoolDownEvent();
			}
		}
	}
}
