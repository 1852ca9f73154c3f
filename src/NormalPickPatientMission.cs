/*
 * Runs a mission made of pickup jobs taken one after another in their configured order. Init
 * builds and deploys every job at once and makes the first one current. StartMission starts that
 * job and subscribes to its finish and pickup events, and each finish moves on to the next job
 * until none remain, which finishes the mission. From Execute onwards, Update counts down the
 * mission time and fails the mission at zero unless guide mode is on. On finish, the elapsed time
 * becomes the record saved for the current task.
 */
using UnityEngine;
using CitySimulation;
using System.Collections.Generic;

public class NormalPickPatientMission : Mission
{
    public delegate void OnProcessChangeEventHandle();
    public OnProcessChangeEventHandle OnPickPatientProcessChangeEvent;


    public List<BaseJob> ListBaseJob = new List<BaseJob>();

    public BaseJob CurJob;

    public int JobCount
    {
        get
        {
            return ListBaseJob.Count;
        }
    }

    /// <summary>
    /// Number of jobs completed so far, raised once per finished job.
    /// </summary>
    public int FinishProcess;

    /// <summary>
    /// Seconds left: starts at the mission time and is clamped at 0 in Update.
    /// </summary>
    public float CountDown;

    /// <summary>
    /// 任务完成成绩
    /// </summary>
    /// <value></value>
    public int CurRecord
    {
        get
        {
            return CalculRecord();
        }
    }

    public bool IsNewRecord;

    private bool _isGuideMode;

    public int PickPatientCount;

    /// <summary>
    /// Finds CurJob by reference with a linear search, and throws when CurJob is null or not in the
    /// list.
    /// </summary>
    public int CurJobIndex
    {
        get
        {
            if (CurJob == null)
            {
                throw new System.Exception("当前工作为空！");
            }
            for (int i = 0; i < ListBaseJob.Count; i++)
            {
                if (ListBaseJob[i] == CurJob)
                {
                    return i;
                }
            }
            throw new System.Exception( string.Format("找不到当前工作{0}的索引", CurJob));
        }
    }

    public bool HaveNextJob(out BaseJob nextJob)
    {
        // With CurJob at index 1 of 3 jobs, 2 < 3 so the job at index 2 is returned; at index 2
        // there is no next job.
        if (CurJobIndex + 1 < ListBaseJob.Count)
        {
            nextJob = ListBaseJob[CurJobIndex + 1];
            return true;
        }
        else
        {
            nextJob = null;
            return false;
        }
    }

    public static NormalPickPatientMission New(int missionId)
    {
        GameObject gameobj = new GameObject(typeof(NormalPickPatientMission).ToString());
        NormalPickPatientMission mission = gameobj.AddComponent<NormalPickPatientMission>();
        mission.Init(missionId);
        return mission;
    }

    protected override void Init(int missionId)
    {
        base.Init(missionId);
        // Every job is deployed up front. With no jobs, CurJob stays null and no job event can
        // finish the mission.
        ListBaseJob = LoadJobs();
        for (int i = 0; i < ListBaseJob.Count; i++)
        {
            ListBaseJob[i].DeployJob();
        }
        if (ListBaseJob.Count > 0)
        {
            CurJob = ListBaseJob[0];
        }
        FinishProcess = 0;
        PickPatientCount = 0;
        CountDown = Content.MissionTime;
        IsNewRecord = false;
        _isGuideMode = false;
    }

    void Update()
    {
        switch (CurMissionState)
        {
            case MissionState.Execute:
                CountDown -= Time.deltaTime;
                if (CountDown < 0)
                {
                    CountDown = 0;
                }
                // In guide mode the timer stops at 0 but the mission does not fail.
                if (CountDown <= 0 && !_isGuideMode)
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
        // Adds a seat-belt aim that is completed on the first WearSafyBeltEvent.
        OpenTaskAimWearSafyBelt();

        if (CurJob != null)
        {
            CurJob.StartJob();
            CurJob.OnJobFinishEvent += OnJobFinishHandle;
            CurJob.OnJobFailedEvent += OnFailedHandle;
            ((PickPatientsJob)CurJob).OnGetPatientEvent += OnGetPatientHandle;
        }
        TimerManager.Instance.AddDelayInvoke(
            1,
            () =>
            {
                NormalPickPatientMissionInfoDialog.Instance.ShowByAnim(this);
                CurMissionState = MissionState.Execute;
            });
    }



    public override void FinishMission()
    {
        CurMissionState = MissionState.Finish;
        // Settle runs before the dialog is shown, so IsNewRecord is set when the dialog is bound.
        // FailedMission settles nothing.
        Settle();
        UIManager.Instance.HideAllDialog();
        NormalPickPatientSettleDialog.Instance.ShowAndBindMission(this);
        VehicleManager.Instance.StopCurVehicleToGearP();
    }

    public override void FailedMission()
    {
        if (CurJob != null)
        {
            CurJob.BreakOffJob();
        }
        CurMissionState = MissionState.Failed;
        UIManager.Instance.HideAllDialog();
        NormalPickPatientFailedDialog.Instance.Show();
        VehicleManager.Instance.StopCurVehicleToGearP();
    }

    public override void DestroyMission()
    {
        // Jobs are destroyed from last to first before the list is cleared. Removing the seat-belt
        // handler again has no effect if it was already removed.
        for (int i = ListBaseJob.Count - 1; i >= 0; i--)
        {
            ListBaseJob[i].DestroyJob();
        }
        ListBaseJob.Clear();
        BroadcastMessageManager.Instance.WearSafyBeltEvent -= OnTaskAimWearSafyBeltDone;
        Destroy(gameObject);
    }

    private void OnJobFinishHandle()
    {
        // The finished job's events are removed first, so its handlers cannot fire again after
        // CurJob moves on.
        CurJob.RemoveAllEvent();
        FinishProcess++;
        BaseJob nextJob;
        if (HaveNextJob(out nextJob))
        {
            CurJob = nextJob;
            CurJob.StartJob();
            CurJob.OnJobFinishEvent += OnJobFinishHandle;
            CurJob.OnJobFailedEvent += OnFailedHandle;
            ((PickPatientsJob)CurJob).OnGetPatientEvent += OnGetPatientHandle;
        }
        else
        {
            FinishMission();
        }
    }

    private void OnFailedHandle()
    {

    }

    private void OnGetPatientHandle()
    {
        // Counts pickups across all jobs and notifies listeners.
        PickPatientCount++;
        InvokePickPatientProcessChangeEvent();
    }

    private void InvokePickPatientProcessChangeEvent()
    {
        if (OnPickPatientProcessChangeEvent != null)
        {
            OnPickPatientProcessChangeEvent();
        }
    }

    private int CalculRecord()
    {
        // Elapsed time truncated to whole seconds: with MissionTime 120 and CountDown 37.6, the
        // record is (int)82.4 = 82.
        return (int)(Content.MissionTime - CountDown);
    }



    /// <summary>
    /// 账目结算
    /// </summary>
    private void Settle()
    {
        int taskId = PlayerData.Instance.CurTaskId;
        int record = CalculRecord();
        IsNewRecord = SaveDataManager.Instance.CheckRecordIsNewBest(taskId, record);
        SaveDataManager.Instance.NromalTaskFinishSettle(taskId, record);
    }

    private void OpenTaskAimWearSafyBelt()
    {
        string tips = LanguageManager.Instance.GetValue(4001002);
        TaskAimWearSafyBelt = TaskAimManager.Instance.CreateTaskAim(tips);
        BroadcastMessageManager.Instance.WearSafyBeltEvent += OnTaskAimWearSafyBeltDone;
    }

    private void OnTaskAimWearSafyBeltDone()
    {
        // Unsubscribes after the first event, so the aim is completed only once.
        TaskAimWearSafyBelt.TaskAimDone();
        BroadcastMessageManager.Instance.WearSafyBeltEvent -= OnTaskAimWearSafyBeltDone;
    }


    public List<BaseJob> LoadJobs()
    {
        List<BaseJob> result = new List<BaseJob>();
        for (int i = 0; i < Content.ListJobDetails.Count; i++)
        {
            // Only PickPatient entries produce jobs. None and any other type are skipped, so the
            // list can be shorter than the job details.
            switch (Content.ListJobDetails[i].JobType)
            {
                case JobType.None:
                    break;
                case JobType.PickPatient:
                    JobPickPatientContent Jobcontent = UtilsTools.FindJobPickPatientContent(Content.ListJobDetails[i].JobId);
                    PickPatientsJob Job = PickPatientsJob.BuildJob(Jobcontent);
                    result.Add(Job);
                    break;
            }
        }
        return result;
    }

    public void SetToGuideMode()
    {
        // Affects only Update: the timer still runs, but running out no longer fails the mission.
        _isGuideMode = true;

    }

    public TaskAim TaskAimWearSafyBelt;

    public TaskAim TaskAimChangeGearBoxToPos;



}
