/*
 * A spawned pickup that counts down its LifeTime and removes itself through the manager at zero.
 * It is collected when the current vehicle's task collider enters its trigger.
 */
using UnityEngine;
using CitySimulation;

/// <summary>
/// 场上的一个采集道具：到时间消失，当前车辆的任务碰撞体进入时被采集
/// </summary>
public class CollectProp : MonoBehaviour
{
    public CollectPropType Type;

    public float LifeTime;

    private void Update()
    {
        LifeTime -= Time.deltaTime;
        if (LifeTime <= 0f)
        {
            BaseSinglton<CollectPropManager>.Instance.RemoveCollectProp(this);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Every other collider is ignored, including the rest of the car.
        if (VehicleManager.Instance.CurVehicleData.VehicleTaskCollider == other)
        {
            BaseSinglton<CollectPropManager>.Instance.OnCollectProp(this);
        }
    }
}
