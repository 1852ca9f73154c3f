/*
 * Spawns and removes pickups of three kinds. Each kind has a spawner that stays closed until
 * opened. An open spawner counts down a random delay in Update, then places a prop at a random
 * spot ahead of the current car if its live count is under the cap. Props leave the spawner's list
 * when collected, when their lifetime ends or when the kind is closed. Collecting applies money,
 * durability repair or extra mission time.
 */
using System.Collections.Generic;
using UnityEngine;
using CitySimulation;

/// <summary>
/// 采集道具的种类
/// </summary>
public enum CollectPropType
{
    Money,
    Repair,
    Time,
}

/// <summary>
/// 采集道具：开启的种类每隔一段随机时间在车前方随机出现一个(不超过上限)，存在一段时间后消失；
/// 车碰到时获得金钱、恢复耐久或增加任务时间
/// </summary>
public class CollectPropManager : BaseSinglton<CollectPropManager>
{
    private const string PREFAB_PATH = "CollectProp/";
    private const float SPAWN_DISTANCE_MIN = 30f;
    private const float SPAWN_DISTANCE_MAX = 80f;
    private const float SPAWN_ANGLE = 60f;

    /// <summary>
    /// 一种道具的出现规则与当前状态
    /// </summary>
    private class CollectPropSpawner
    {
        public float DelayMin;
        public float DelayMax;
        public int MaxCount;
        public float LifeTime;
        public bool IsOpen;
        /// <summary>
        /// Seconds left until the next spawn attempt. It is re-rolled between DelayMin and DelayMax
        /// when the spawner opens and after every attempt.
        /// </summary>
        public float WaitTime;
        /// <summary>
        /// Live props of this kind, capped in size by MaxCount.
        /// </summary>
        public List<CollectProp> Props = new List<CollectProp>();

        public CollectPropSpawner(float delayMin, float delayMax, int maxCount, float lifeTime)
        {
            DelayMin = delayMin;
            DelayMax = delayMax;
            MaxCount = maxCount;
            LifeTime = lifeTime;
        }
    }

    private Dictionary<CollectPropType, CollectPropSpawner> _dicSpawner = new Dictionary<CollectPropType, CollectPropSpawner>();

    public override void Init()
    {
        _dicSpawner.Add(CollectPropType.Money, new CollectPropSpawner(GameConfig.COLLECT_MONEY_DELAY_MIN, GameConfig.COLLECT_MONEY_DELAY_MAX, GameConfig.COLLECT_MONEY_MAX_COUNT, GameConfig.COLLECT_MONEY_LFIT_TIME));
        _dicSpawner.Add(CollectPropType.Repair, new CollectPropSpawner(GameConfig.COLLECT_REPAIR_DELAY_MIN, GameConfig.COLLECT_REPAIR_DELAY_MAX, GameConfig.COLLECT_REPAIR_MAX_COUNT, GameConfig.COLLECT_REPAIR_LFIT_TIME));
        _dicSpawner.Add(CollectPropType.Time, new CollectPropSpawner(GameConfig.COLLECT_TIME_DELAY_MIN, GameConfig.COLLECT_TIME_DELAY_MAX, GameConfig.COLLECT_TIME_MAX_COUNT, GameConfig.COLLECT_TIME_LFIT_TIME));
    }

    public void OpenCollectProp(CollectPropType type)
    {
        CollectPropSpawner spawner = _dicSpawner[type];
        spawner.IsOpen = true;
        // Reopening a kind that is already open restarts its wait and keeps its existing props.
        spawner.WaitTime = Random.Range(spawner.DelayMin, spawner.DelayMax);
    }

    /// <summary>
    /// 停止出现并清掉场上这种道具
    /// </summary>
    public void CloseCollectProp(CollectPropType type)
    {
        CollectPropSpawner spawner = _dicSpawner[type];
        spawner.IsOpen = false;
        // Destroy takes effect at the end of the frame, but the list is cleared at once, so the
        // cap counts from zero right away.
        foreach (CollectProp prop in spawner.Props)
        {
            Destroy(prop.gameObject);
        }
        spawner.Props.Clear();
    }

    private void Update()
    {
        foreach (var pair in _dicSpawner)
        {
            CollectPropSpawner spawner = pair.Value;
            if (!spawner.IsOpen)
            {
                continue;
            }
            spawner.WaitTime -= Time.deltaTime;
            if (spawner.WaitTime <= 0f)
            {
                // The wait is re-rolled even when the cap blocks a spawn. For example, with delays
                // of 5–10 s, a cap of 2 and two live props, a roll of 7 s means the next attempt
                // comes 7 s later, even if a prop is collected meanwhile.
                spawner.WaitTime = Random.Range(spawner.DelayMin, spawner.DelayMax);
                if (spawner.Props.Count < spawner.MaxCount)
                {
                    CreateCollectProp(pair.Key, spawner);
                }
            }
        }
    }

    private void CreateCollectProp(CollectPropType type, CollectPropSpawner spawner)
    {
        Transform vehicle = VehicleManager.Instance.CurDriveVehicleObj.transform;
        // The forward direction is flattened, then turned by up to ±60° about the up axis and
        // scaled to 30–80 m. For example, an angle of 0 and a distance of 50 put the prop 50 m
        // straight ahead at the car's own height.
        Vector3 forward = Vector3.ProjectOnPlane(vehicle.forward, Vector3.up).normalized;
        Vector3 offset = Quaternion.Euler(0f, Random.Range(-SPAWN_ANGLE, SPAWN_ANGLE), 0f) * forward * Random.Range(SPAWN_DISTANCE_MIN, SPAWN_DISTANCE_MAX);

        // The resource path is the folder plus the kind's name, such as CollectProp/Money.
        CollectProp prop = UtilsTools.LoadGameObject(PREFAB_PATH + type).GetComponent<CollectProp>();
        prop.Type = type;
        prop.LifeTime = spawner.LifeTime;
        prop.transform.position = vehicle.position + offset;
        spawner.Props.Add(prop);
    }

    /// <summary>
    /// 车碰到道具：获得效果并移除道具
    /// </summary>
    public void OnCollectProp(CollectProp prop)
    {
        // Amounts come from GameConfig. For Time, an event is raised for the mission rather than
        // the time being changed here.
        switch (prop.Type)
        {
            case CollectPropType.Money:
                SaveDataManager.Instance.AddMoney(GameConfig.COLLECT_MONEY_ADDITION_COFF);
                break;
            case CollectPropType.Repair:
                VehicleManager.Instance.CurVehicleImpact.AddDurableByPercent(GameConfig.COLLECT_REPAIR_ADDTION_COFF);
                break;
            case CollectPropType.Time:
                MissionManager.Instance.InvokeAddMissionTimeEvent(GameConfig.COLLECT_TIME_ADDITION_COFF);
                break;
        }
        RemoveCollectProp(prop);
    }

    public void RemoveCollectProp(CollectProp prop)
    {
        // The prop's Type picks its own spawner's list. Remove does nothing if the prop is already
        // gone from it.
        _dicSpawner[prop.Type].Props.Remove(prop);
        Destroy(prop.gameObject);
    }
}
