/*
 * Wraps one pickup job around a prefab instance. BuildJob loads the prefab and attaches this
 * component, and Init finds the effect objects and the two trigger children and hides them all.
 * DeployJob places the get trigger at the patient position and the finish trigger at the
 * completion position, or at the patient position when completion is not shown. StartJob shows the
 * prefab, optionally moves the vehicle to the start pose and enters the pickup step.
 * ChangeStepToBackHospital then raises OnGetPatientEvent and hands over to the finish trigger,
 * whose completion calls FinishJob, while a TaskArrowObj guides the vehicle and is recycled once
 * it is no longer needed.
 */
using UnityEngine;
using CitySimulation;

[System.Serializable]
public class PickPatientsJob : BaseJob
{
    public delegate void OnGetPatientEventHandle();
    public event OnGetPatientEventHandle OnGetPatientEvent;

    private JobPickPatientContent _content;

    public GameObject JobPrefab
    {
        get
        {
            return gameObject;
        }
    }

    public Vector3 StartPosition
    {
        get
        {
            return _content.StartPos;
        }
    }

    public Vector3 StartRotation
    {
        get
        {
            return _content.StartRotation;
        }
    }

    public bool StartPosIsVisble
    {
        get
        {
            return _content.StartPosIsVisble;
        }
    }

    public Vector3 GetPosition
    {
        get
        {
            return _content.PatientPos;
        }
    }

    public Vector3 FinishPosition
    {
        get
        {
            return _content.CompletePos;
        }
    }

    public bool CompeletePosIsVisble
    {
        get
        {
            return _content.CompeletePosIsVisble;
        }
    }

    public JobPickPatientContent JobContent
    {
        get
        {
            return _content;
        }
    }

    public PickPatientsJobGetTrigger GetTrigger;
    public PickPatientsJobFinishTrigger FinishTrigger;

    public GameObject ParkingEffectObj;
    public GameObject HospitalEffectObj;

    private const string PARKING_EFFECT_PATH = "ParkingEffect/Parking_Cir";
    private const string HOSPITAL_EFFECT_PATH = "HospitalEffect/Parking_Cir";
    private const string GET_PATIENTS_TRIGGER_PATH = "GetPatientsTrigger";
    private const string FINISH_TRIGGER_PATH = "FinishTrigger";


    public TaskAim TaskAimGetPatient;
    public TaskAim TaskAimBackCompeletePos;
    public TaskArrowObj TaskArrowObj;

    public static PickPatientsJob BuildJob(JobPickPatientContent jobContent)
    {
        GameObject obj = UtilsTools.LoadGameObject(jobContent.JobPrefabPath);
        PickPatientsJob job = obj.AddComponent<PickPatientsJob>();
        job._content = jobContent;
        job.JobType = JobType.PickPatient;
        job.Init();
        return job;
    }

    private void Init()
    {
        JobPrefab.SetActive(false);
        // Appending the content id gives each job instance a distinct name.
        JobPrefab.name += _content.Id;

        // The prefab must contain these child paths. Find returns null for a missing one, and the
        // .gameObject access that follows then throws.
        ParkingEffectObj = JobPrefab.transform.Find(PARKING_EFFECT_PATH).gameObject;
        ParkingEffectObj.SetActive(false);

        HospitalEffectObj = JobPrefab.transform.Find(HOSPITAL_EFFECT_PATH).gameObject;
        HospitalEffectObj.SetActive(false);

        GetTrigger = PickPatientsJobGetTrigger.BuildBind(this, JobPrefab.transform.Find(GET_PATIENTS_TRIGGER_PATH).gameObject);
        FinishTrigger = PickPatientsJobFinishTrigger.BuildBind(this, JobPrefab.transform.Find(FINISH_TRIGGER_PATH).gameObject);

        GetTrigger.SetVisble(false);
        FinishTrigger.SetVisble(false);
    }

    public override void DeployJob()
    {
        GetTrigger.transform.position = this.GetPosition;
        // When the completion position is hidden, the finish trigger sits on the pickup spot, so
        // the job ends where the patient was picked up.
        if (CompeletePosIsVisble)
        {
            FinishTrigger.transform.position = FinishPosition;
        }
        else
        {
            FinishTrigger.transform.position = GetPosition;
        }
        GetTrigger.CloseTrigger();
        FinishTrigger.CloseTrigger();
    }

    public override void StartJob()
    {
        JobPrefab.SetActive(true);
        if (StartPosIsVisble)
        {
            // Rotation and position are set before the camera is reset, so the camera frames the
            // vehicle in its new pose.
            VehicleManager.Instance.SetCurVehicleRotation(StartRotation);
            VehicleManager.Instance.SetCurVehiclePosition(StartPosition);
            CameraManager.Instance.CameraFollowDrive.ResetCameraPosToLookVehicle();
        }
        ChangeStepToGetPatient();
        InvokeOnJobStartHandle();
    }

    public override void FinishJob()
    {
        // The arrow is null here when the completion position is hidden, because
        // ChangeStepToBackHospital already recycled it.
        if (TaskArrowObj != null)
        {
            TaskArrowObj.TaskArrow.CloseNavigation();
        }
        TaskAimBackCompeletePosDone();
        InvokeOnFinishHandle();
    }

    public override void FailedJob()
    {
        InvokeOnJobFailedHandle();
    }

    public override void BreakOffJob()
    {
        MedicalMiniGameDialog.Instance.BreakeOffThreatment();
        GetTrigger.SetVisble(false);
        FinishTrigger.SetVisble(false);
    }


    public override void DestroyJob()
    {
        // Destroying the prefab also removes this component and its trigger children, so events
        // and the arrow are released first.
        RemoveAllEvent();
        GetTrigger.SetVisble(false);
        FinishTrigger.SetVisble(false);
        if (TaskArrowObj != null)
        {
            TaskArrowObj.TaskArrow.CloseNavigation();
            TaskArrowObj.CallPoolRecyle();
        }
        Destroy(JobPrefab);
    }

    public void SetParkEffectPos(Vector3 pos)
    {
        ParkingEffectObj.SetActive(true);
        ParkingEffectObj.transform.position = pos;
    }
    public void HideParkEffect()
    {
        ParkingEffectObj.SetActive(false);
    }

    public void SetHospitalEffectPos(Vector3 pos)
    {
        HospitalEffectObj.SetActive(true);
        HospitalEffectObj.transform.position = pos;
    }

    public void HideHospitalEffect()
    {
        HospitalEffectObj.SetActive(false);
    }

    public void ChangeStepToGetPatient()
    {
        GetTrigger.SetVisble(true);
        GetTrigger.OpenTrigger();
        SetParkEffectPos(GetPosition);
        HideHospitalEffect();
        OpenTaskAimGetPatient();
        // A new arrow object is taken for each pickup step and pointed at the get trigger.
        TaskArrowObj = TaskArrowObj.New();
        TaskArrowObj.TaskArrow.OpenNavigation(VehicleManager.Instance.CurVehicleData, GetTrigger.transform);
    }

    public void ChangeStepToBackHospital()
    {
        if (OnGetPatientEvent != null)
        {
            OnGetPatientEvent();
        }
        TaskAimGetPatientDone();
        // With a visible completion position, the same arrow is re-pointed at the finish trigger.
        // Otherwise the arrow is recycled and cleared, since the finish trigger already sits on
        // the pickup spot.
        if (CompeletePosIsVisble)
        {
            OpenTaskAimBackCompeletePos();
            HideParkEffect();
            SetHospitalEffectPos(FinishPosition);
            TaskArrowObj.TaskArrow.OpenNavigation(VehicleManager.Instance.CurVehicleData, FinishTrigger.transform);
        }
        else
        {
            TaskArrowObj.CallPoolRecyle();
            TaskArrowObj = null;
            HideParkEffect();
        }
        // The get trigger is closed before the finish trigger opens, so only one of them is active
        // at a time.
        GetTrigger.SetVisble(false);
        GetTrigger.CloseTrigger();
        FinishTrigger.SetVisble(true);
        FinishTrigger.OpenTrigger();
    }

    private void OpenTaskAimGetPatient()
    {
        TaskAimGetPatient = TaskAimManager.Instance.CreateTaskAim(_content.GetPatientTipsId);
    }

    public void TaskAimGetPatientDone()
    {
        if (TaskAimGetPatient != null)
        {
            TaskAimGetPatient.TaskAimDone();
        }
    }

    private void OpenTaskAimBackCompeletePos()
    {
        TaskAimBackCompeletePos = TaskAimManager.Instance.CreateTaskAim(_content.BackCompeletePosTipsId);
    }

    public void TaskAimBackCompeletePosDone()
    {
        if (TaskAimBackCompeletePos != null)
        {
            TaskAimBackCompeletePos.TaskAimDone();
        }
    }

}
