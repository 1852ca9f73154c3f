/*
 * Base MonoBehaviour for missions: Init loads the mission's content by id and sets the Init state,
 * and subclasses override the start, finish, fail and destroy steps, which do nothing here.
 */
using UnityEngine;

[System.Serializable]
public class Mission : MonoBehaviour
{
    public enum MissionState { Init, Execute, Finish, Failed, Stop };

    public MissionContent Content;

    public MissionState CurMissionState;

    /// <summary>
    /// Reads Content, so it is valid only after Init has loaded it.
    /// </summary>
    public int MissionId
    {
        get
        {
            return Content.Id;
        }
    }

    protected virtual void Init(int missionId)
    {
        Content = UtilsTools.FindMissionContent(missionId);
        CurMissionState = MissionState.Init;
    }

    public virtual void StartMission()
    {

    }
    public virtual void FinishMission()
    {

    }

    public virtual void FailedMission()
    {

    }

    public virtual void DestroyMission()
    {

    }

}
