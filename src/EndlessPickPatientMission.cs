/*
 * Runs a timed, endless patient-pickup mission built around a single EndlessPickPatientJob. Init
 * loads every job entry of the mission into that job, and StartMission prepares the vehicle and UI
 * and then, in a delayed callback, switches to Execute, where Update drains CountDown each frame.
 * Rewards are first collected by CacheRewardData and applied together by SettleCacheRewardData,
 * which raises Score, CountDown and vehicle durability. Extra time can also arrive through
 * MissionManager's AddMissionTimeEvent, which is subscribed in StartMission and removed in
 * DestroyMission. When CountDown reaches zero the mission fails, checks the score against the
 * saved best and shows the settle dialog.
 */
using UnityEngine;
using CitySimulation;
using System.Collections.Generic;

public class EndlessPickPatientMission : Mission
{
    public delegate void OnValueChangeEventHandle();
    public OnValueChangeEventHandle OnScoreChangeEvent;

    /// <summary>
    /// Set equal to CountDown in Init and after each cached reward is settled. AddMissionTime
    /// raises CountDown without touching this value, so CountDown can exceed it.
    /// </summary>
    public float CountDownUpperLimit;

    public float CountDown;

    [SerializeField]
    private int _score;

    public EndlessPickPatientJob Job;

    public bool IsNewRecord;

    /// <summary>
    /// Rewards accumulated by CacheRewardData and held until SettleCacheRewardData applies and
    /// zeroes them. HaveCacheData tells whether any are pending.
    /// </summary>
    private int _cacheScore;
    private int _cacheTime;
    private float _cacheDurablePercent;
    private  bool _haveCacheData ;
    public bool HaveCacheData{
        get{
            return _haveCacheData;
        }
    }

    public int Score
    {
        get
        {
            return _score;
        }

        // Every assignment raises OnScoreChangeEvent, including the reset to 0 in Init and each
        // settled reward.
        set
        {
            _score = value;
            if (OnScoreChangeEvent != null)
            {
                OnScoreChangeEvent();
            }
        }
    }

    protected override void Init(int missionId)
    {
        base.Init(missionId);
        List<JobEndlessPickPatientContent> listAllJobContent = new List<JobEndlessPickPatientContent>();
        // Every job entry must be of the endless type. A single entry of another type logs an
        // error and returns, which leaves Job null and CountDown and Score unset; StartMission
        // then skips the job.
        for (int i = 0; i < Content.ListJobDetails.Count; i++)
        {
            if (Content.ListJobDetails[i].JobType == JobType.EndlessPickPatient)
            {
                listAllJobContent.Add(UtilsTools.FindJobEndlessPickPatientContent(Content.ListJobDetails[i].JobId));
            }
            else
            {
                Debug.LogError("配表出错！MissionId:" + missionId + "MissionType：MissionType.EndlessPickPatientMission 只能配置类型为JobType.EndlessPickPatient的任务");
                return;
            }
        }
        Job = EndlessPickPatientJob.BuildJob(listAllJobContent,this);
        Job.DeployJob();
        // The upper limit starts equal to the full mission time.
        CountDown = Content.MissionTime;
        CountDownUpperLimit = CountDown;
        Score = 0;
    }

    public override void StartMission()
    {
        BgmSounds.Instance.PlayMissionBgm();
        VehicleManager.Instance.SetDriveState(DriveState.Mission);
        VehicleManager.Instance.CurVehicleData.VehicleLight.OpenAlarmLight();
        VehicleManager.Instance.CurVehicleData.AudioController.PlayAlarmSound();
        VehicleManager.Instance.StopCurVehicleToGearP();
        VehicleManager.Instance.FlameoutCurVehicle();
        UIManager.Instance.HideAllDialog();
        ControlDialog.Instance.Show();
        TaskAimDialog.Instance.Show();
        TaskAimManager.Instance.ClearAllTaskAim();
        if (Job != null)
        {
            Job.StartJob();
        }
        // State becomes Execute only inside this delayed callback, so Update does not start
        // counting down until it runs.
        TimerManager.Instance.AddDelayInvoke(
            1,
            () =>
            {
                EndlessPickPatientMissionInfoDialog.Instance.ShowBindMission(this);
                CurMissionState = MissionState.Execute;
            });
        CollectPropManager.Instance.OpenCollectProp(CollectPropType.Time);
        // Paired with the removal in DestroyMission, so added time reaches this mission only while
        // it exists.
        MissionManager.Instance.AddMissionTimeEvent += AddMissionTime;
    }

    public override void FinishMission()
    {
    }

    public override void FailedMission()
    {
        if (Job != null)
        {
            Job.BreakOffJob();
        }
        CurMissionState = MissionState.Failed;
        // Settle runs before the dialog is shown, so IsNewRecord is already set when the dialog is
        // bound to this mission.
        Settle();
        UIManager.Instance.HideAllDialog();
        EndlessPickPatientSettleDialog.Instance.ShowAndBindMission(this);
        VehicleManager.Instance.StopCurVehicleToGearP();

    }

    public override void DestroyMission()
    {
        base.DestroyMission();
        CollectPropManager.Instance.CloseCollectProp(CollectPropType.Time);
        MissionManager.Instance.AddMissionTimeEvent -= AddMissionTime;
        OnScoreChangeEvent = null;
        if (Job != null)
        {
            Job.DestroyJob();
        }
        Job = null;
        Destroy(gameObject);
    }

    void Update()
    {
        switch (CurMissionState)
        {
            case MissionState.Execute:
                // Once FailedMission sets the state to Failed this branch stops running, so
                // failure is triggered only once.
                CountDown -= Time.deltaTime;
                if (CountDown < 0)
                {
                    CountDown = 0;
                }
                if (CountDown <= 0)
                {
                    FailedMission();
                }
                break;
            case MissionState.Finish:
                break;
            case MissionState.Failed:
                break;
        }
    }

    public void CacheRewardData(JobEndlessPickPatientContent content)
    {
        // Calls add up: two cached jobs with TimeAward 10 and 15 leave _cacheTime at 25 until it
        // is settled.
        _cacheScore += content.FinishScore;
        _cacheTime += content.TimeAward;
        _cacheDurablePercent += content.RewardDurablePercent;
        _haveCacheData = true;
    }

    public void SettleCacheRewardData()
    {
        // With CountDown at 30.5 and 25 cached, CountDown becomes 55.5 and the upper limit is
        // reset to 55.5. The cache is then zeroed so the same rewards cannot be applied twice.
        Score += _cacheScore;
        CountDown += _cacheTime;
        CountDownUpperLimit = CountDown;
        VehicleManager.Instance.CurVehicleData.VehicleImpact.AddDurableByPercent(_cacheDurablePercent);
        _cacheScore = 0;
        _cacheTime = 0;
        _cacheDurablePercent = 0;
        _haveCacheData = false;
    }

    private void Settle()
    {
        int taskId = PlayerData.Instance.CurTaskId;
        // The new-best check uses the final Score and is made before the settle call is issued.
        IsNewRecord = SaveDataManager.Instance.CheckRecordIsNewBest(taskId, Score);
        SaveDataManager.Instance.EndlessPickPatientTaskFinishSettle(taskId, Score);
    }

    public static EndlessPickPatientMission New(int missionId)
    {
        // Init is protected, so this factory is how the mission gets built. It creates a
        // GameObject named after the type and attaches the component, whose Update then drives the
        // countdown.
        GameObject gameobj = new GameObject(typeof(EndlessPickPatientMission).ToString());
        EndlessPickPatientMission mission = gameobj.AddComponent<EndlessPickPatientMission>();
        mission.Init(missionId);
        return mission;
    }

    public void AddMissionTime(float time)
    {
        CountDown = CountDown + time;
    }
}
