/*
 * Hospital drop-off trigger. When the current vehicle's task collider enters the sphere and the
 * owning mission holds cached reward data, it asks the mission to settle that data. The job
 * places, opens and shows it in StartJob.
 */
using CitySimulation;
using UnityEngine;

public class EndlessPickPatientHospitalTrigger : MonoBehaviour
{

    public EndlessPickPatientJob Job;
    private SphereCollider _collider;

    public static EndlessPickPatientHospitalTrigger BuildBind(EndlessPickPatientJob job, GameObject parent)
    {
        EndlessPickPatientHospitalTrigger comp = parent.AddComponent<EndlessPickPatientHospitalTrigger>();
        comp.Job = job;
        comp.Init();
        return comp;
    }

    void Init()
    {
        _collider = transform.GetComponent<SphereCollider>();
        CloseTrigger();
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
    /// Toggles only when the state differs, which avoids a redundant SetActive call.
    /// </summary>
    public void SetVisble(bool isVisble)
    {
        if (gameObject.activeSelf != isVisble)
        {
            gameObject.SetActive(isVisble);
        }
    }

    public void SetTriggerPos(Vector3 pos)
    {
        transform.position = pos;
    }

    private void OnTriggerEnter(Collider other)
    {
        // With nothing cached, entering has no effect; other colliders with the same tag are
        // ignored by the identity check below.
        if (other.tag == "TaskTrigger" && Job.BelongMission.HaveCacheData)
        {
            if (BaseSinglton<VehicleManager>.Instance.CurVehicleData.VehicleTaskCollider == other)
            {
                Job.BelongMission.SettleCacheRewardData();
            }
        }
    }
}
