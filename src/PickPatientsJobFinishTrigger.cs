/*
 * Finishes the job once the current vehicle has stopped inside the job's completion area. Entering
 * with the vehicle's task collider moves the stage to Check, and leaving returns it to WaitCheck.
 * In Check, Update waits for the speed to drop to the limit, then stops the vehicle, hides the
 * trigger and calls FinishJob.
 */
using UnityEngine;
using CitySimulation;

public class PickPatientsJobFinishTrigger : MonoBehaviour
{
    public enum PickPatientJobFinishTriggerStage { WaitCheck, Check, Done }
    public PickPatientsJob Job;

    /// <summary>
    /// Speed limit for completion: a speed of 0.8 passes, while 1.5 keeps waiting.
    /// </summary>
    private const int CHECK_SPEED = 1;

    SphereCollider _colldier;

    private PickPatientJobFinishTriggerStage CurStage;

    public static PickPatientsJobFinishTrigger BuildBind(PickPatientsJob job, GameObject parent)
    {
        PickPatientsJobFinishTrigger trigger = parent.AddComponent<PickPatientsJobFinishTrigger>();
        trigger.Job = job;
        trigger.Init();
        return trigger;
    }

    private void Init()
    {
        _colldier = gameObject.transform.GetComponent<SphereCollider>();
        CloseTrigger();
        // The collider starts disabled; PickPatientsJob opens it when the return step begins.
        CurStage = PickPatientJobFinishTriggerStage.WaitCheck;
    }

    public void OpenTrigger()
    {
        _colldier.enabled = true;
    }

    public void CloseTrigger()
    {
        _colldier.enabled = false;
    }

    void Update()
    {
        switch (CurStage)
        {
            case PickPatientJobFinishTriggerStage.WaitCheck:
                return;
            case PickPatientJobFinishTriggerStage.Check:
                if (VehicleManager.Instance.CurVehicleController.speed <= CHECK_SPEED)
                {
                    VehicleManager.Instance.StopCurVehicleToGearP();
                    CloseTrigger();
                    SetVisble(false);
                    Job.FinishJob();
                    // Update has no way out of Done, and the object has just been deactivated, so
                    // FinishJob is not called again from here.
                    CurStage = PickPatientJobFinishTriggerStage.Done;
                }
                break;
            case PickPatientJobFinishTriggerStage.Done:
                return;
            default:
                break;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "TaskTrigger")
        {
            // Only the current vehicle's own task collider counts; other objects tagged
            // TaskTrigger are ignored.
            if (VehicleManager.Instance.CurVehicleData.VehicleTaskCollider == other)
            {
                CurStage = PickPatientJobFinishTriggerStage.Check;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "TaskTrigger")
        {
            if (VehicleManager.Instance.CurVehicleData.VehicleTaskCollider == other)
            {
                CurStage = PickPatientJobFinishTriggerStage.WaitCheck;
            }
        }
    }

    public void SetVisble(bool isVisble)
    {
        gameObject.SetActive(isVisble);
    }
}
