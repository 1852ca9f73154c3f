/*
 * Drives an endless patient pickup loop. BuildJob loads the job prefab and binds the pickup and
 * hospital triggers. DeployJob picks a content entry suited to the mission's current score and a
 * patient point from that entry's ring ranges, then moves the pickup trigger, parking effect and
 * navigation arrow there. When the pickup trigger's mini-game finishes, OnGetPatientDone caches
 * the reward on the mission and deploys the next patient at once, so pickups repeat with no end,
 * while the hospital trigger settles cached rewards. StartJob places the vehicle and opens the
 * hospital trigger.
 */
using CitySimulation;
using System.Collections.Generic;
using UnityEngine;

public class EndlessPickPatientJob : BaseJob
{
    const string PREFAB_PATH = "JobPrefab/EndlessPickPatientsJob";
    public EndlessPickPatientGetTrigger GetTrigger;
    public EndlessPickPatientHospitalTrigger HospitalTrigger;
    public GameObject JobPrefab
    {
        get { return gameObject; }
    }
    /// <summary>
    /// 接客点停车特效
    /// </summary>
    public GameObject ParkingEffectObj;
    /// <summary>
    /// 医院停车特效
    /// </summary>
    public GameObject HospitalParkEffectObj;

    public Vector3 CurPatinentPos;

    public JobEndlessPickPatientContent CurEndlessPickPatientContent;

    static Vector3 START_POS = new Vector3(-115, 0.2f, 253f);
    static Vector3 START_EULER_ANGLE = Vector3.zero;
    static Vector3 HOSPITAL_POS = new Vector3(-115, 0.2f, 253f);

    private EndlessPickPatientMission _belongMission;
    public EndlessPickPatientMission BelongMission
    {
        get { return _belongMission; }
    }
    private JobEndlessPickPatientContent _nextPickPatientContent;
    private Vector3 _nextPatientPos;

    public TaskArrowObj TaskArrowObj;
    /// <summary>
    /// Attaches the job to a freshly loaded prefab instance, so the job, its triggers and its
    /// effects share that one GameObject and are destroyed together.
    /// </summary>
    public static EndlessPickPatientJob BuildJob(List<JobEndlessPickPatientContent> listContents, EndlessPickPatientMission belongMission)
    {
        GameObject jobPrefab = UtilsTools.LoadGameObject(PREFAB_PATH);
        EndlessPickPatientJob job = jobPrefab.AddComponent<EndlessPickPatientJob>();
        job._belongMission = belongMission;
        job._listJobContent = listContents;
        job.JobType = JobType.EndlessPickPatient;
        job.Init();
        return job;
    }

    /// <summary>
    /// Groups every configured patient point by its ring range key so that a point can later be
    /// drawn from one range. The prefab stays inactive until StartJob. Child objects must be named
    /// ParkingEffect, HospitalEffect, GetPatientsTrigger and HospitalTrigger, or Find returns null.
    /// </summary>
    void Init()
    {
        List<PatientPosContent> patientPosContents= ContentManager.Instance.DataToList(ContentManager.Instance.DicPatientPosContents);

        for (int i = 0; i <patientPosContents.Count; i++)
        {
            AddPosToPatientDic(patientPosContents[i].AnnulusRange, patientPosContents[i].Pos);
        }

        JobPrefab.SetActive(false);
        ParkingEffectObj = JobPrefab.transform.Find("ParkingEffect").gameObject;
        HospitalParkEffectObj = JobPrefab.transform.Find("HospitalEffect").gameObject;

        HideHospitalEffect();
        HideParkEffect();
        GetTrigger = EndlessPickPatientGetTrigger.BuildBind(this, transform.Find("GetPatientsTrigger").gameObject);
        GetTrigger.CloseTrigger();
        GetTrigger.SetVisble(false);

        HospitalTrigger = EndlessPickPatientHospitalTrigger.BuildBind(this, transform.Find("HospitalTrigger").gameObject);
        HospitalTrigger.CloseTrigger();
        HospitalTrigger.SetTriggerPos(HOSPITAL_POS);
        HospitalTrigger.SetVisble(false);
    }

    public override void DeployJob()
    {
        RandomDeployJobNextJob();
        LoadNextJobConfig();
    }

    /// <summary>
    /// Resets the vehicle to the fixed start pose and re-aims the camera at it before showing the
    /// hospital point, then notifies start subscribers.
    /// </summary>
    public override void StartJob()
    {
        JobPrefab.SetActive(true);
        BaseSinglton<VehicleManager>.Instance.SetCurVehicleRotation(START_EULER_ANGLE);
        BaseSinglton<VehicleManager>.Instance.SetCurVehiclePosition(START_POS);
        BaseSinglton<CameraManager>.Instance.CameraFollowDrive.ResetCameraPosToLookVehicle();

        HospitalTrigger.SetTriggerPos(HOSPITAL_POS);
        HospitalTrigger.OpenTrigger();
        HospitalTrigger.SetVisble(true);
        ShowHospitalEffect(HOSPITAL_POS);
        InvokeOnJobStartHandle();
    }

    public override void FinishJob()
    {
        InvokeOnFinishHandle();
    }

    public override void FailedJob()
    {
        InvokeOnJobFailedHandle();
    }

    #region 课题手动触发任务

    /// <summary>
    /// Stops any running mini-game treatment and hides both triggers; the navigation arrow and the
    /// job object remain until DestroyJob.
    /// </summary>
    public override void BreakOffJob()
    {
        BaseDialog<MedicalMiniGameDialog>.Instance.BreakeOffThreatment();
        GetTrigger.SetVisble(false);
        HospitalTrigger.SetVisble(false);
    }
    #endregion
    /// <summary>
    /// Follows the base teardown but first also closes the navigation arrow and returns it to its
    /// pool.
    /// </summary>
    public override void DestroyJob()
    {
        RemoveAllEvent();
        GetTrigger.SetVisble(false);
        HospitalTrigger.SetVisble(false);
        if(TaskArrowObj!=null)
        {
            TaskArrowObj.TaskArrow.CloseNavigation();
            TaskArrowObj.CallPoolRecyle();
        }
        Destroy(JobPrefab);
    }

    Dictionary<int, List<Vector3>> _dicPatientPos = new Dictionary<int, List<Vector3>>();

    /// <summary>
    /// Several points can share one ring range, so each key maps to the list of its points in
    /// config order.
    /// </summary>
    private void AddPosToPatientDic(int annulusRange, Vector3 pos)
    {
        if (_dicPatientPos.ContainsKey(annulusRange))
        {
            _dicPatientPos[annulusRange].Add(pos);
        }
        else
        {
            List<Vector3> list = new List<Vector3>();
            _dicPatientPos.Add(annulusRange, list);
            _dicPatientPos[annulusRange].Add(pos);

        }
    }
    List<JobEndlessPickPatientContent> _listJobContent = new List<JobEndlessPickPatientContent>();
    /// <summary>
    /// 随机一个下一个任务信息
    /// </summary>
    private void RandomDeployJobNextJob()
    {
        //出具配置筛选符合要求的任务
        int score = _belongMission.Score;
        // Collects every entry whose inclusive score range contains the mission score (for
        // example, score 150 matches a 100–200 entry); one of them is then chosen at random.
        List<JobEndlessPickPatientContent> listRandom = new List<JobEndlessPickPatientContent>();
        for (int i = 0; i < _listJobContent.Count; i++)
        {
            if (score >= _listJobContent[i].ApplyScoreRangeMin && score <= _listJobContent[i].ApplyScoreRangeMax)
            {
                listRandom.Add(_listJobContent[i]);
            }
        }

        if (listRandom.Count > 0)
        {
            int random = Random.Range(0, listRandom.Count);
            _nextPickPatientContent =  listRandom[random];
        }
        else
        {
            //当分数目前满足不了任何任务配置内容的时候，取适用分数范围离当前分数最近的配置
            int minDistance = int.MaxValue;
            // Distance is how far the score lies outside an entry's range. For range 100–200,
            // score 50 gives max(50, −150) = 50, and score 250 gives max(−100, 50) = 50. The
            // smallest distance wins, and on a tie the earlier entry stays because the comparison
            // is strict.
            for (int i = 0; i < _listJobContent.Count; i++)
            {
                int distance = System.Math.Max(_listJobContent[i].ApplyScoreRangeMin - score, score - _listJobContent[i].ApplyScoreRangeMax);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    _nextPickPatientContent = _listJobContent[i];
                }
            }
        }

        // Passing the current point as the one to avoid keeps the next patient from spawning where
        // the last one was picked up.
        _nextPatientPos = GetRandomPatientPos(CurPatinentPos, _nextPickPatientContent);
    }

    /// <summary>
    /// Picks a random ring range key from the chosen entry, then a random point under that key,
    /// re-rolling while it equals ignorePos. With a single point the loop stops at once and may
    /// return the same spot. When the key has no points, it logs and returns Vector3.zero.
    /// </summary>
    private Vector3 GetRandomPatientPos(Vector3 ignorePos, JobEndlessPickPatientContent content)
    {
        //预加载病人位置信息
        Vector3 currentPatientPos = Vector3.zero;

        int randomIndex = Random.Range(0, _nextPickPatientContent.PatientPosAnnulusRangeList.Count);

        int key = _nextPickPatientContent.PatientPosAnnulusRangeList[randomIndex];
        List<Vector3> listPos = new List<Vector3>();
        if (_dicPatientPos.ContainsKey(key))
        {
            listPos = _dicPatientPos[key];
        }
        else
        {
            Debug.LogError("病人字典中不存在key:" + key + "查看无限接送病人工作配置是否出错，或者病人点不存在范围为：" + key + "的病人");
        }

        if (listPos.Count < 1)
        {
            Debug.LogError("病人点配置表：PatientPos环形范围：" + key + "包含的数据条目过低，需要大于2条");
            return currentPatientPos;
        }

        int randomPos = Random.Range(0, listPos.Count);
        currentPatientPos = listPos[randomPos];
        while (currentPatientPos == ignorePos && listPos.Count > 1)
        {
            randomPos = Random.Range(0, listPos.Count);
            currentPatientPos = listPos[randomPos];
        }

        return currentPatientPos;
    }

    /// <summary>
    /// Commits the pending pick and rearms the pickup trigger there. A new TaskArrowObj replaces
    /// the reference here, so any previous arrow must already be recycled.
    /// </summary>
    private void LoadNextJobConfig()
    {
        CurPatinentPos = _nextPatientPos;
        CurEndlessPickPatientContent = _nextPickPatientContent;

        ShowParkEffect(CurPatinentPos);

        GetTrigger.ResetTrigger();
        GetTrigger.SetTriggerPos(CurPatinentPos);
        GetTrigger.OpenTrigger();
        GetTrigger.SetVisble(true);
        TaskArrowObj = TaskArrowObj.New();
        TaskArrowObj.TaskArrow.OpenNavigation(BaseSinglton<VehicleManager>.Instance.CurVehicleData,GetTrigger.transform);
    }

    /// <summary>
    /// Runs from the mini-game completion callback. The arrow is recycled and cleared before
    /// LoadNextJobConfig creates a new one.
    /// </summary>
    public void OnGetPatientDone()
    {
        TaskArrowObj.CallPoolRecyle();
        TaskArrowObj = null;
        
        _belongMission.CacheRewardData(CurEndlessPickPatientContent);

        RandomDeployJobNextJob();
        LoadNextJobConfig();
    }

    /// <summary>
    /// Settles cached rewards directly, the same call the hospital trigger makes on entry.
    /// </summary>
    public void OnBackHospital()
    {
        _belongMission.SettleCacheRewardData();
    }

    /// <summary>
    /// The activeSelf check avoids calling SetActive again when the effect is already visible.
    /// </summary>
    private void ShowHospitalEffect(Vector3 pos)
    {
        if (!HospitalParkEffectObj.activeSelf) HospitalParkEffectObj.SetActive(true);
        HospitalParkEffectObj.transform.position = pos;
    }

    private void HideHospitalEffect()
    {
        HospitalParkEffectObj.SetActive(false);
    }

    private void ShowParkEffect(Vector3 pos)
    {
        if (!ParkingEffectObj.activeSelf) ParkingEffectObj.SetActive(true);
        ParkingEffectObj.transform.position = pos;
    }

    private void HideParkEffect()
    {
        ParkingEffectObj.SetActive(false);
    }
}
