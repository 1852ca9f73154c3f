/*
 * Scene entry component: Awake binds the scene's CityConfig to PlayerData and builds the managers
 * before any Start runs. Start then moves the current vehicle and the choose-vehicle camera to the
 * show point, shows them and the start dialog, starts menu music, enables money and repair pickups
 * and activates traffic.
 */
using UnityEngine;

public class CityStartIn : MonoBehaviour 
{
	/// <summary>
	/// 城市配置
	/// </summary>
	public CityConfig CityConfig;

	/// <summary>
	/// 小地图
	/// </summary>
	public MiniMap MiniMap;

	private void Awake()
	{
		//首先绑定CITY类型的CityConfig
		PlayerData.Instance.BindCityConfig(this.CityConfig);

		//build必须要实例化东西的管理器
		BaseSinglton<CameraManager>.Instance.Build();
		BaseSinglton<CitySimulation.VehicleManager>.Instance.Build();
		BaseSinglton<MiniMapManager>.Instance.Build();
		BaseSinglton<CollectPropManager>.Instance.Build();
	}

	private void Start()
	{
		//绑定迷你小地图
		BaseSinglton<MiniMapManager>.Instance.BindMiniMap(this.MiniMap);

		//改个位置
		PlayerData.Instance.CityConfig.RandomVehiclePos();
		// CurDriveVehicleObj dereferences the manager's current vehicle data, which must already
		// be loaded here.
		PlayerData.Instance.CityConfig.CurVehicleShowPos.SetVehiclePos(BaseSinglton<CitySimulation.VehicleManager>.Instance.CurDriveVehicleObj.transform);
		PlayerData.Instance.CityConfig.CurVehicleShowPos.SetCameraPos(BaseSinglton<CameraManager>.Instance.CameraChooseVehicle.transform);

		//显示当前车辆
		BaseSinglton<CitySimulation.VehicleManager>.Instance.CurVehicleData.SetVisble(true);
		BaseDialog<StartDialog>.Instance.ShowByAnim();

		//开启菜单BGM
		BaseSinglton<BgmSounds>.Instance.PlayMainMenuBgm();


		//降低采集率，收录入口
		BaseSinglton<CollectPropManager>.Instance.OpenCollectProp(CollectPropType.Money);
		BaseSinglton<CollectPropManager>.Instance.OpenCollectProp(CollectPropType.Repair);

	    BaseSinglton<RoadCenter>.Instance.ActiveTraffic();
	}
}
