/*
 * Pickup-point trigger bound to the pick-patient job. While the current vehicle's task collider is
 * inside its sphere, Update checks the vehicle speed every frame. Once the vehicle is slow enough,
 * it parks the vehicle, hides itself, stops the navigation arrow and starts the medical mini-game,
 * whose completion callback hands control back to Job.OnGetPatientDone. A small stage machine
 * keeps that sequence from running twice until the job resets it for the next patient.
 */
using CitySimulation;
using UnityEngine;

public class EndlessPickPatientGetTrigger : MonoBehaviour
{
    public enum GetTriggerStage
    {
        WaitCheck,
        CheckVehicle,
        Done,
    }

    /// <summary>
    /// Speed threshold in the vehicle controller's units; a speed of 1 or less counts as stopped.
    /// </summary>
    public const int CHECK_SPEED = 1;
    private SphereCollider _collider;
    private GetTriggerStage CurStage;
    public EndlessPickPatientJob Job;

    /// <summary>
    /// Adds the component to an existing GameObject, which must already have a SphereCollider
    /// because Init caches it; the collider starts disabled.
    /// </summary>
    public static EndlessPickPatientGetTrigger BuildBind(EndlessPickPatientJob job, GameObject parent)
    {
        EndlessPickPatientGetTrigger comp = parent.AddComponent<EndlessPickPatientGetTrigger>();
        comp.Job = job;
        comp.Init();
        return comp;
    }

    void Init()
    {
        _collider = transform.GetComponent<SphereCollider>();
        CloseTrigger();
        CurStage = GetTriggerStage.WaitCheck;
    }

    public void OpenTrigger()
    {
        _collider.enabled = true;
    }
    public void CloseTrigger()
    {
        _collider.enabled = false;
    }


    /// <summary>
    /// WaitCheck and Done do nothing, and only CheckVehicle polls. Moving to Done before starting
    /// the mini-game keeps later frames from launching it again.
    /// </summary>
    private void Update()
    {
        switch (CurStage)
        {
            case GetTriggerStage.WaitCheck:
                return;
            case GetTriggerStage.CheckVehicle:
                if (BaseSinglton<VehicleManager>.Instance.CurVehicleController.speed <= CHECK_SPEED)
                {
                    BaseSinglton<VehicleManager>.Instance.StopCurVehicleToGearP();
                    CloseTrigger();
                    SetVisble(false);
                    Job.TaskArrowObj.TaskArrow.CloseNavigation();
                    CurStage = GetTriggerStage.Done;
                    BaseDialog<MedicalMiniGameDialog>.Instance.StartMiniGame(UtilsTools.FindMedicalMiniGameConfigContent(Job.CurEndlessPickPatientContent.MedicalMiniGameId),
                        () => { Job.OnGetPatientDone(); });
                }
                return;
            case GetTriggerStage.Done:
                return;
        }
    }

    /// <summary>
    /// Only the current vehicle's own task collider counts; other colliders tagged TaskTrigger are
    /// ignored.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "TaskTrigger")
        {
            if (BaseSinglton<VehicleManager>.Instance.CurVehicleData.VehicleTaskCollider == other)
            {
                CurStage = GetTriggerStage.CheckVehicle;
            }
        }
    }
    /// <summary>
    /// Leaving the sphere before slowing down drops back to WaitCheck, so the player must re-enter
    /// to be checked again.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "TaskTrigger")
        {
            if (BaseSinglton<VehicleManager>.Instance.CurVehicleData.VehicleTaskCollider == other)
            {
                CurStage = GetTriggerStage.WaitCheck;
            }
        }
    }

    public void SetVisble(bool isVisble)
    {
        gameObject.SetActive(isVisble);
    }

    public void SetTriggerPos(Vector3 pos)
    {
        transform.position = pos;
    }

    /// <summary>
    /// Called by the job when it moves the trigger to the next patient, which rearms the check
    /// after Done.
    /// </summary>
    public void ResetTrigger()
    {
        CurStage = GetTriggerStage.WaitCheck;
    }
}
