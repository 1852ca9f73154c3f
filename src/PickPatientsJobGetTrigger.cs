using CitySimulation;
using UnityEngine;

/// <summary>
/// The normal job's pickup point: once the vehicle is inside and slowed down, it stops the vehicle
/// and starts the treatment mini-game; the job then turns to the way back.
/// </summary>
public class PickPatientsJobGetTrigger : MonoBehaviour
{
    public enum PickPatientsJobGetTriggerStage { WaitCheck, Check, Done }
    public PickPatientsJob Job;

    private const int CHECK_SPEED = 1;

    private SphereCollider _collider;

    private PickPatientsJobGetTriggerStage CurStage;

    public static PickPatientsJobGetTrigger BuildBind(PickPatientsJob job, GameObject parent)
    {
        PickPatientsJobGetTrigger trigger = parent.AddComponent<PickPatientsJobGetTrigger>();
        trigger.Job = job;
        trigger.Init();
        return trigger;
    }

    private void Init()
    {
        _collider = transform.GetComponent<SphereCollider>();
        CloseTrigger();
        CurStage = PickPatientsJobGetTriggerStage.WaitCheck;
    }

    public void OpenTrigger()
    {
        _collider.enabled = true;
    }

    public void CloseTrigger()
    {
        _collider.enabled = false;
    }

    void Update()
    {
        if (CurStage != PickPatientsJobGetTriggerStage.Check
            || VehicleManager.Instance.CurVehicleController.speed > CHECK_SPEED)
        {
            return;
        }
        VehicleManager.Instance.StopCurVehicleToGearP();
        CloseTrigger();
        SetVisble(false);
        Job.TaskArrowObj.TaskArrow.CloseNavigation();
        // Done before the mini-game starts, so the pickup happens once.
        CurStage = PickPatientsJobGetTriggerStage.Done;
        GuideEventManager guide = GuideEventManager.Instance;
        if (guide.BeforePlayMiniGameHandle != null)
        {
            // The guide explains the mini-game first and then starts it through StartMiniGameHandle.
            guide.StartMiniGameHandle = StartMiniGame;
            guide.InvokeBeforePlayMiniGameHandle();
        }
        else
        {
            StartMiniGame();
        }
    }

    private void StartMiniGame()
    {
        MedicalMiniGameDialog.Instance.StartMiniGame(UtilsTools.FindMedicalMiniGameConfigContent(Job.JobContent.MedicalMiniGameId),
            () => { Job.ChangeStepToBackHospital(); });
    }

    /// <summary>
    /// Only the current vehicle's task collider counts.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "TaskTrigger" && VehicleManager.Instance.CurVehicleData.VehicleTaskCollider == other)
        {
            CurStage = PickPatientsJobGetTriggerStage.Check;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "TaskTrigger" && VehicleManager.Instance.CurVehicleData.VehicleTaskCollider == other)
        {
            // Leaving before slowing down cancels the pending check.
            CurStage = PickPatientsJobGetTriggerStage.WaitCheck;
        }
    }

    public void SetVisble(bool isVisble)
    {
        gameObject.SetActive(isVisble);
    }
}
