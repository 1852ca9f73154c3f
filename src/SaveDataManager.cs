using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The player's saved progress: money, tasks, vehicles and the control mode, kept in
/// PlayerPrefs (a car's dents only for the current run). A task is saved under
/// "TaskInfo&lt;id&gt;" and a vehicle under "VehicleInfo&lt;id&gt;" as one '|'-separated record.
/// </summary>
public class SaveDataManager : BaseSinglton<SaveDataManager>
{
    private const string KEY_MONEY = "Money";
    private const string KEY_CUR_DRIVE_VEHICLE = "CurDriveVehicleId";
    private const string KEY_CONTROL_MODE = "ControlMode";
    private const string KEY_TASK = "TaskInfo";
    private const string KEY_VEHICLE = "VehicleInfo";

    private Dictionary<int, TaskInfo> _dicTaskInfos = new Dictionary<int, TaskInfo>();
    private Dictionary<int, VehicleInfo> _dicVehicleInfos = new Dictionary<int, VehicleInfo>();
    /// <summary>
    /// 车体变形信息，只在本次运行中保留
    /// </summary>
    private Dictionary<int, CarDamageInfoDatContent> _dicVehicleDamageInfos = new Dictionary<int, CarDamageInfoDatContent>();

    /// <summary>
    /// 金钱变化时通知
    /// </summary>
    public event Action OnMoneyChangeEvent;
    /// <summary>
    /// 任务解锁时通知，参数为任务Id
    /// </summary>
    public event Action<int> OnUnlockTaskEvent;

    public override void Init()
    {
        DontDestroyOnLoad(gameObject);
    }

    #region 金钱
    public int Money { get { return PlayerPrefs.GetInt(KEY_MONEY, 0); } }

    public void AddMoney(int count)
    {
        SetMoney(Money + count);
    }

    public void CutMoney(int count)
    {
        SetMoney(Money - count);
    }

    private void SetMoney(int money)
    {
        PlayerPrefs.SetInt(KEY_MONEY, money);
        if (OnMoneyChangeEvent != null)
        {
            OnMoneyChangeEvent();
        }
    }
    #endregion

    #region 操控方式
    public ControlMode CurControlMode { get { return (ControlMode)PlayerPrefs.GetInt(KEY_CONTROL_MODE, (int)GameConfig.INIT_CONTROL_MODE); } }

    public void SetControlMode(ControlMode controlMode)
    {
        PlayerPrefs.SetInt(KEY_CONTROL_MODE, (int)controlMode);
    }
    #endregion

    #region 任务
    /// <summary>
    /// Only the first task (GameConfig.INIT_UNLOCK_TASK_ID) starts unlocked.
    /// </summary>
    public TaskInfo GetTaskInfo(int taskId)
    {
        TaskInfo info;
        if (!_dicTaskInfos.TryGetValue(taskId, out info))
        {
            info = new TaskInfo();
            info.TaskId = taskId;
            info.Content = UtilsTools.FindTaskContent(taskId);
            info.IsUnlock = taskId == GameConfig.INIT_UNLOCK_TASK_ID;
            string saved = PlayerPrefs.GetString(KEY_TASK + taskId, string.Empty);
            if (saved != string.Empty)
            {
                string[] v = saved.Split('|');
                info.IsUnlock = bool.Parse(v[0]);
                info.HaveEnter = bool.Parse(v[1]);
                info.HaveFinish = bool.Parse(v[2]);
                info.Record = int.Parse(v[3]);
                info.DayFinishCount = int.Parse(v[4]);
                info.FinishDay = int.Parse(v[5]);
            }
            _dicTaskInfos.Add(taskId, info);
        }
        return info;
    }

    private void SaveTaskInfo(TaskInfo info)
    {
        PlayerPrefs.SetString(KEY_TASK + info.TaskId, string.Join("|", info.IsUnlock, info.HaveEnter, info.HaveFinish, info.Record, info.DayFinishCount, info.FinishDay));
    }

    public void EnterTask(int taskId)
    {
        TaskInfo info = GetTaskInfo(taskId);
        info.HaveEnter = true;
        SaveTaskInfo(info);
    }

    public void UnlockTask(int taskId)
    {
        TaskInfo info = GetTaskInfo(taskId);
        info.IsUnlock = true;
        SaveTaskInfo(info);
        if (OnUnlockTaskEvent != null)
        {
            OnUnlockTaskEvent(taskId);
        }
    }

    /// <summary>
    /// 花钱主动解锁任务
    /// </summary>
    public void InitiativeUnlockTask(int taskId, int cost)
    {
        CutMoney(cost);
        UnlockTask(taskId);
    }

    /// <summary>
    /// A first finish is always a new best; after that a shorter time (normal) or a higher score
    /// (endless) is.
    /// </summary>
    public bool CheckRecordIsNewBest(int taskId, int record)
    {
        TaskInfo info = GetTaskInfo(taskId);
        if (!info.HaveFinish)
        {
            return true;
        }
        if (UtilsTools.FindMissionContent(info.Content.MissionId).MissionType == MissionType.EndlessPickPatientMission)
        {
            return record > info.Record;
        }
        return record < info.Record;
    }

    /// <summary>
    /// 普通任务完成结算，奖励为固定金钱
    /// </summary>
    public void NromalTaskFinishSettle(int taskId, int record)
    {
        TaskInfo info = GetTaskInfo(taskId);
        TaskFinishSettle(info, record, info.Content.RewardParam);
    }

    /// <summary>
    /// 无尽任务完成结算，奖励按分数换算
    /// </summary>
    public void EndlessPickPatientTaskFinishSettle(int taskId, int score)
    {
        TaskInfo info = GetTaskInfo(taskId);
        TaskFinishSettle(info, score, GetTaskAwardItemCount(info.Content, score));
    }

    /// <summary>
    /// ScoreConversion pays RewardParam coins a point; other reward types pay RewardParam.
    /// </summary>
    public int GetTaskAwardItemCount(TaskContent content, int score)
    {
        if (content.TaskRewardType == TaskRewardType.ScoreConversion)
        {
            return score * content.RewardParam;
        }
        return content.RewardParam;
    }

    /// <summary>
    /// Keeps the best record, marks the task finished, counts today's finish, pays the award while
    /// today's tries allow it, and unlocks the next task (id + 1) unless that one is bought with
    /// coins.
    /// </summary>
    private void TaskFinishSettle(TaskInfo info, int record, int award)
    {
        if (CheckRecordIsNewBest(info.TaskId, record))
        {
            info.Record = record;
        }
        info.HaveFinish = true;
        bool haveAward = info.HaveAward;
        info.DayFinishCount++;
        SaveTaskInfo(info);
        if (haveAward)
        {
            AddMoney(award);
        }

        int nextTaskId = info.TaskId + 1;
        if (ContentManager.Instance.DicTaskContents.ContainsKey(nextTaskId) && !GetTaskInfo(nextTaskId).IsUnlock
            && !UtilsTools.FindTaskContent(nextTaskId).CanInitiativeUnlock)
        {
            UnlockTask(nextTaskId);
        }
    }
    #endregion

    #region 车辆
    public int CurDriveVehicleId { get { return PlayerPrefs.GetInt(KEY_CUR_DRIVE_VEHICLE, GameConfig.INIT_VEHICLE_ID); } }

    public void SetCurDriveVehicle(int vehicleId)
    {
        PlayerPrefs.SetInt(KEY_CUR_DRIVE_VEHICLE, vehicleId);
    }

    /// <summary>
    /// Only the first vehicle (GameConfig.INIT_VEHICLE_ID) starts owned; a new vehicle is at level
    /// 0 with full durability.
    /// </summary>
    public VehicleInfo GetVehicleInfo(int vehicleId)
    {
        VehicleInfo info;
        if (!_dicVehicleInfos.TryGetValue(vehicleId, out info))
        {
            info = new VehicleInfo();
            info.Id = vehicleId;
            info.Content = UtilsTools.FindVehicleContent(vehicleId);
            info.IsOwn = vehicleId == GameConfig.INIT_VEHICLE_ID;
            info.CurDurableCoef = info.Content.GetTotalDurableCoef(0);
            string saved = PlayerPrefs.GetString(KEY_VEHICLE + vehicleId, string.Empty);
            if (saved != string.Empty)
            {
                string[] v = saved.Split('|');
                info.IsOwn = bool.Parse(v[0]);
                info.PowerLv = int.Parse(v[1]);
                info.ControlLv = int.Parse(v[2]);
                info.DurableLv = int.Parse(v[3]);
                info.CurDurableCoef = float.Parse(v[4], CultureInfo.InvariantCulture);
                info.DurableWarn = bool.Parse(v[5]);
            }
            _dicVehicleInfos.Add(vehicleId, info);
        }
        return info;
    }

    private void SaveVehicleInfo(VehicleInfo info)
    {
        PlayerPrefs.SetString(KEY_VEHICLE + info.Id, string.Join("|", info.IsOwn, info.PowerLv, info.ControlLv, info.DurableLv,
            info.CurDurableCoef.ToString(CultureInfo.InvariantCulture), info.DurableWarn));
    }

    public void OwnVehicle(int vehicleId)
    {
        VehicleInfo info = GetVehicleInfo(vehicleId);
        info.IsOwn = true;
        SaveVehicleInfo(info);
    }

    /// <summary>
    /// Raises one level; money is charged by the caller. A durable level keeps the damage already
    /// taken, so the remaining durability grows with the total.
    /// </summary>
    public void UpGradeVehicle(int vehicleId, VehiclePropertyType propertyType)
    {
        VehicleInfo info = GetVehicleInfo(vehicleId);
        switch (propertyType)
        {
            case VehiclePropertyType.Power:
                info.PowerLv++;
                break;
            case VehiclePropertyType.Control:
                info.ControlLv++;
                break;
            case VehiclePropertyType.Durable:
                info.CurDurableCoef += info.Content.GetTotalDurableCoef(info.DurableLv + 1) - info.Content.GetTotalDurableCoef(info.DurableLv);
                info.DurableLv++;
                break;
        }
        SaveVehicleInfo(info);
    }

    /// <summary>
    /// Restores full durability, clears the warning and the saved deformation; money is charged by
    /// the caller.
    /// </summary>
    public void RepairVehicle(int vehicleId)
    {
        VehicleInfo info = GetVehicleInfo(vehicleId);
        info.CurDurableCoef = info.Content.GetTotalDurableCoef(info.DurableLv);
        info.DurableWarn = false;
        _dicVehicleDamageInfos.Remove(vehicleId);
        SaveVehicleInfo(info);
    }

    public void SaveDurableInfo(int vehicleId, float curDurableCoef)
    {
        VehicleInfo info = GetVehicleInfo(vehicleId);
        info.CurDurableCoef = curDurableCoef;
        SaveVehicleInfo(info);
    }

    public bool GetDurableWarn(int vehicleId)
    {
        return GetVehicleInfo(vehicleId).DurableWarn;
    }

    public void SetDurableWarn(int vehicleId, bool isWarn)
    {
        VehicleInfo info = GetVehicleInfo(vehicleId);
        info.DurableWarn = isWarn;
        SaveVehicleInfo(info);
    }

    public void SaveVehicleDamageInfo(int vehicleId, CarDamageInfoDatContent content)
    {
        _dicVehicleDamageInfos[vehicleId] = content;
    }

    /// <summary>
    /// 没有记录时返回null
    /// </summary>
    public CarDamageInfoDatContent LoadVehicleDamageInfo(int vehicleId)
    {
        CarDamageInfoDatContent content;
        _dicVehicleDamageInfos.TryGetValue(vehicleId, out content);
        return content;
    }
    #endregion
}
