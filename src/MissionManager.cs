/*
 * Holds the current mission and creates, starts, restarts and destroys it, surviving scene loads.
 * CreateMission replaces any existing mission with one whose subclass matches the configured
 * mission type. StartCurMission starts that mission only once the loading point taken at creation
 * completes. EnterMission and EnterGuideMission tie this to saved task data, and
 * AddMissionTimeEvent relays extra time to whichever mission has subscribed.
 */
using UnityEngine;
using CitySimulation;

public class MissionManager : BaseSinglton<MissionManager>
{
    public Mission CurMission;

    public LoadingPoint CurLoadingPoint;
    /// <summary>
    /// MissionType.None stands for no current mission.
    /// </summary>
    public MissionType CurMissionType
    {
        get
        {
            if (CurMission == null)
            {
                return MissionType.None;
            }
            else
            {
                return CurMission.Content.MissionType;
            }
        }
    }

    public override void Init()
    {
        // Keeps the manager alive across scene loads so the current mission reference survives
        // them.
        DontDestroyOnLoad(gameObject);
    }

    public override void Build()
    {
    }

    /// <summary>
    /// 创建Mission但是不进行渲染
    /// </summary>
    /// <param name="missionId"></param>
    public void CreateMission(int missionId)
    {
        // The loading point is taken before the mission is built, and StartCurMission later waits
        // on it.
        CurLoadingPoint=LoadingResDialog.Instance.PaddingLodingPoint();
        if (CurMission != null)
        {
            DestroyCurMission();
        }
        MissionContent content =UtilsTools.FindMissionContent(missionId);
        // For MissionType.None nothing is created, so CurMission stays null after any previous
        // mission was destroyed above.
        switch (content.MissionType)
        {
            case MissionType.None:
                break;
            case MissionType.NormalPickPatientMission:
                CreateNormalMission(missionId);
                break;
            case MissionType.EndlessPickPatientMission:
                CreateEndlessPickPatientMission(missionId);
                break;
        }
    }

    private void CreateNormalMission(int missionId)
    {
        CurMission = NormalPickPatientMission.New(missionId);
    }
    private void CreateEndlessPickPatientMission(int missionId)
    {
        CurMission=EndlessPickPatientMission.New(missionId);
    }

    public void StartCurMission()
    {
        if(CurMission!=null)
        {
            // The mission start and the guide callback run when the loading point completes, not
            // at this call.
            CurLoadingPoint.CompeletePoint(
                ()=>{
                     CurMission.StartMission();
                    GuideEventManager.Instance.InvokeAfterStartGuideMissionHandle();
                });
        }
    }

    public void DestroyCurMission()
    {
        // Callers must ensure CurMission is not null.
        CurMission.DestroyMission();
        CurMission = null;
    }

    public void EnterMission(int taskId)
    {
        // Order matters here. The current task is set before the mission is created, and the
        // vehicle's durability is saved only after the mission has been created and its start
        // requested.
        TaskInfo info =SaveDataManager.Instance.GetTaskInfo(taskId);
        TaskContent content=info.Content;
        PlayerData.Instance.SetCurTask(info.TaskId);
        MissionManager.Instance.CreateMission(content.MissionId);
        PlayerData.Instance.CityConfig.RecoverImpactItem();
        MissionManager.Instance.StartCurMission();
        VehicleManager.Instance.SaveCurVehicleDurableInfo();
        SaveDataManager.Instance.EnterTask(info.TaskId);
    }

    public void ReStartCurMission()
    {
        if(CurMission!=null)
        {
            VehicleManager.Instance.StopCurVehicleToGearP();
            DestroyCurMission();
            // Re-enters with the task stored in PlayerData, so the restarted mission uses the same
            // task id.
            EnterMission(PlayerData.Instance.CurTaskId);
        }
    }

    public void RenounceMission()
    {
        UtilsTools.MissionBackFreeDrive();
    }

    public void EnterGuideMission()
    {
        TaskInfo info =SaveDataManager.Instance.GetTaskInfo(GameConfig.GuideTaskId);
        TaskContent content=info.Content;
        PlayerData.Instance.SetCurTask(info.TaskId);
        CreateMission(content.MissionId);
        PlayerData.Instance.CityConfig.RecoverImpactItem();
        StartCurMission();
        (CurMission as NormalPickPatientMission).SetToGuideMode();
        SaveDataManager.Instance.EnterTask(info.TaskId);
    }

    public delegate void MissionFloatEventHandle(float value);
    public event MissionFloatEventHandle AddMissionTimeEvent;

    public delegate void MissionVoidEventHandle();


    public void InvokeAddMissionTimeEvent(float time)
    {
        if (AddMissionTimeEvent != null)
        {
            AddMissionTimeEvent(time);
        }
    }
}
