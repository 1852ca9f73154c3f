/*
 * Simulates traffic as bare kinematic box colliders that move back and forth on one straight road.
 * Their number is the traffic-flow setting times ten, rounded, and it is recounted whenever the
 * setting changes. Update places every vehicle each frame from the game time alone, spread evenly
 * over the round trip.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 交通：车流量设置(0..1)乘以最大车数就是路上的交通车数量，交通车在一条直路上来回行驶
/// </summary>
public class RoadCenter : BaseSinglton<RoadCenter>
{
    private const int MAX_TRAFFIC_COUNT = 10;
    private const float TRAFFIC_SPEED = 8f;
    private static readonly Vector3 ROAD_START = new Vector3(-95f, 0.2f, 100f);
    private static readonly Vector3 ROAD_END = new Vector3(-95f, 0.2f, 400f);

    private List<Transform> _trafficVehicles = new List<Transform>();

    /// <summary>
    /// 开启交通，并跟随设置里车流量的修改
    /// </summary>
    public void ActiveTraffic()
    {
        RefreshTrafficCount();
        BaseDialog<SettingDialog>.Instance.OnTrafficFlowSettingChangeEvent += RefreshTrafficCount;
    }

    private void RefreshTrafficCount()
    {
        // For example, a flow of 0.42 gives 4.2, which rounds to 4 vehicles, and a flow of 0 gives
        // none.
        int count = Mathf.RoundToInt(PlayerPrefsTools.TrafficFlow * MAX_TRAFFIC_COUNT);
        while (_trafficVehicles.Count < count)
        {
            GameObject vehicle = new GameObject("TrafficVehicle");
            vehicle.AddComponent<BoxCollider>().size = new Vector3(2f, 1.6f, 4.5f);
            vehicle.AddComponent<Rigidbody>().isKinematic = true;
            vehicle.transform.SetParent(transform);
            _trafficVehicles.Add(vehicle.transform);
        }
        while (_trafficVehicles.Count > count)
        {
            Destroy(_trafficVehicles[_trafficVehicles.Count - 1].gameObject);
            _trafficVehicles.RemoveAt(_trafficVehicles.Count - 1);
        }
    }

    /// <summary>
    /// 车辆在路上均匀分布，到头后掉头
    /// </summary>
    private void Update()
    {
        float roadLength = Vector3.Distance(ROAD_START, ROAD_END);
        for (int i = 0; i < _trafficVehicles.Count; i++)
        {
            // Each vehicle is offset by 2L·i/n along a round trip of 2L. With the 300-long road
            // and 4 vehicles, the offsets 0, 150, 300 and 450 start them at 0, 150, 300, and 150
            // on the way back.
            float distance = Mathf.PingPong(Time.time * TRAFFIC_SPEED + roadLength * 2f * i / _trafficVehicles.Count, roadLength);
            _trafficVehicles[i].position = Vector3.MoveTowards(ROAD_START, ROAD_END, distance);
        }
    }
}
