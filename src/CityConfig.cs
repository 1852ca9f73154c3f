/*
 * At Awake, gathers the city's vehicle show points, rescue points and impact items from three
 * named children and prepares each item. It then serves them as a current show point (the first by
 * default, or a random pick), the rescue point nearest a vehicle, and a reset that puts every
 * gathered impact item back.
 */
using UnityEngine;

/// <summary>
/// 城市场景配置：车辆展示点(VehicleShowPos 下)、救援点(RescuePos 下)和街边可撞物品(ImpactItem 下)
/// </summary>
public class CityConfig : MonoBehaviour
{
    private VehicleShowPos[] _vehicleShowPosList;
    private Transform _rescuePosRoot;
    private BaseImpactItem[] _impactItems;
    private VehicleShowPos _curVehicleShowPos;

    /// <summary>
    /// 当前的车辆展示点
    /// </summary>
    public VehicleShowPos CurVehicleShowPos
    {
        get { return _curVehicleShowPos; }
    }

    /// <summary>
    /// 物品的标签、刚体和原始位置本是在编辑器里(InitSetCom)设好存进场景的，这里在场景载入时设置
    /// </summary>
    private void Awake()
    {
        _vehicleShowPosList = transform.Find("VehicleShowPos").GetComponentsInChildren<VehicleShowPos>();
        _rescuePosRoot = transform.Find("RescuePos");
        // GetComponentsInChildren skips inactive objects by default, so only show points and items
        // active at Awake are gathered. An item deactivated later stays in the array.
        _impactItems = transform.Find("ImpactItem").GetComponentsInChildren<BaseImpactItem>();
        foreach (BaseImpactItem item in _impactItems)
        {
            item.InitSetCom();
        }
        // At least one show point must exist, because an empty list throws here.
        _curVehicleShowPos = _vehicleShowPosList[0];
    }

    /// <summary>
    /// 随机选一个展示点作为当前展示点
    /// </summary>
    public void RandomVehiclePos()
    {
        // With int arguments Random.Range excludes the upper bound, so the index runs from 0 to
        // Length - 1.
        _curVehicleShowPos = _vehicleShowPosList[Random.Range(0, _vehicleShowPosList.Length)];
    }

    /// <summary>
    /// 离车最近的救援点
    /// </summary>
    public Transform FindNearlyRescuePos(Transform vehicle)
    {
        Transform nearly = null;
        float minDistance = float.MaxValue;
        // Only direct children of RescuePos are checked, compared by squared distance. The result
        // is null when there are none.
        foreach (Transform rescuePos in _rescuePosRoot)
        {
            float distance = (rescuePos.position - vehicle.position).sqrMagnitude;
            if (distance < minDistance)
            {
                minDistance = distance;
                nearly = rescuePos;
            }
        }
        return nearly;
    }

    /// <summary>
    /// 把撞飞、清理掉的物品放回原处
    /// </summary>
    public void RecoverImpactItem()
    {
        foreach (BaseImpactItem item in _impactItems)
        {
            // Reactivating comes first, so items hidden by deactivation return before their
            // velocity is cleared and RecoverItem runs.
            item.gameObject.SetActive(true);
            item.CurRigidbody.velocity = Vector3.zero;
            item.RecoverItem();
        }
    }
}
