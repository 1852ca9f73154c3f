/*
 * Runs a timed treatment built from repeated timing rounds. StartTreatment stores the config and
 * opens treatment, and from then on Update adds elapsed time to progress every frame.
 * ReloadNextMiniGame waits a random delay, deploys pooled spots through DeploySpot and starts a
 * round once the dialog's in-animation finishes. In FixedUpdate the pointer turns until it reaches
 * 180 degrees. CheckSpot, called on each press, judges the spot at the front of the queue, while
 * spots the pointer passes without a press fail the round. A clean round adds progress and a
 * failed one removes some; then another round is queued, or the dialog is told treatment is
 * complete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PoolSystem;

public class MedicalMiniGame : MonoBehaviour {

    const float INCREASE_THREATMENT_PRECENT = 0.2f;
    const float REDUCE_THREATMENT_PRECENT = 0.2f;

    const float POINTER_ANGLE_BORDER = 180;
    const float MIN_START_ANGLE = 20;
    const float RIGHT_MIN_GAP = 8;
    const float SPOT_TOAL_ANGLE_RANGE = 160;
    const float MIN_SPOT_GAP = 3.5f;

    const float POINTER_HALF_WIDTH = 4;


    public delegate void OnCompleteThreatmentHandle();
    private OnCompleteThreatmentHandle _onCompleteThreatmentHandle;

    [SerializeField]
    private Transform _pointer;
    [SerializeField]
    private Transform _spotContent;
    [SerializeField]
    private float _threatmentTime;
    [SerializeField]
    private List<MedicalGameSpotObj> _listSpotObjs = new List<MedicalGameSpotObj>();
    [SerializeField]
    private List<MedicalGameSpot.SpotConfig> _listSpotConfigs = new List<MedicalGameSpot.SpotConfig>();
    [SerializeField]
    private Queue<MedicalGameSpot> _queueSpot = new Queue<MedicalGameSpot>();

    [SerializeField]
    private float _pointerRotaSpeed = 50;

    [SerializeField]
    private Text _txtCorrectTips;

    public static MedicalMiniGame BuildBind(GameObject root)
    {
        MedicalMiniGame medicalMiniGame = root.GetComponent<MedicalMiniGame>();

        if (null != medicalMiniGame)
        {
            return medicalMiniGame;
        }

        medicalMiniGame = root.AddComponent<MedicalMiniGame>();
        medicalMiniGame.Init();

        return medicalMiniGame;
    }

    #region 逻辑


    public float PointerAngle
    {
        get
        {
            // Euler angles read back in the range 0 to 360, and the pointer turns by decreasing z,
            // so the value is negated and wrapped into 0 to 360 measured clockwise. A z of 350
            // gives -350, which becomes 10.
            float pointerAngle = -_pointer.eulerAngles.z % 360;
            if (pointerAngle < 0)
            {
                pointerAngle += 360;
            }
            
            return pointerAngle;
        }
    }

    public float PointerLeftAngle
    {
        get
        {
            // The pointer is treated as 8 degrees wide. At angle 50 it spans 46 to 54, and this
            // span is what spot checks compare against.
            return PointerAngle - POINTER_HALF_WIDTH;
        }
    }

    public float PointerRightAngle
    {
        get
        {
            return PointerAngle + POINTER_HALF_WIDTH;
        }
    }

    float _curThreatmentTime;
    bool _isOpenthreatment;
    public bool IsOpenthreatment
    {
        get
        {
            return _isOpenthreatment;
        }
    }

    public bool IsStart = false;
    public bool IsCorrect = false;

    public bool IsLoadingMiniGame = false;

    public bool IsCompletteThreatment
    {
        get
        {
            // Treatment counts as complete only when progress is full and no round is running or
            // loading. Progress that reaches 100% mid-round therefore waits for that round to end.
            return ThreatmentProc >= 1 && !IsStart && !IsLoadingMiniGame;
        }
    }

    MedicalMiniGameConfigContent _config;


    /// <summary>
    /// Child objects are looked up by name. A missing "TxtCorrect" child makes GetComponent throw
    /// NullReferenceException.
    /// </summary>
    private void Init()
    {
        _pointer = transform.Find("Pointer");
        _spotContent = transform.Find("Spot");
        _txtCorrectTips = transform.Find("TxtCorrect").GetComponent<Text>();        
        
        IsStart = false;
        IsCorrect = false;
        IsLoadingMiniGame = false;
    }

    public void StartGame()
    {
        IsStart = true;
        IsCorrect = true;
    }

    private void RecyleSpotObj()
    {
        for (int i = 0; i < _listSpotObjs.Count; ++i)
        {
            _listSpotObjs[i].CallPoolRecyle();
        }
        _listSpotObjs.Clear();
    }

    /// <summary>
    /// Fresh configs are generated first. The pointer is then reset to zero, and the old pooled
    /// spots are recycled and the queue cleared before any new spot is created. Spots are enqueued
    /// in config order, which rises by start angle, so the queue front is always the next arc the
    /// pointer reaches.
    /// </summary>
    private void DeploySpot(int maxCount, int minAngle, int maxAngle)
    {
        RandomSpotConfig(maxCount, minAngle, maxAngle);
        _pointer.localEulerAngles = Vector3.zero;

        RecyleSpotObj();
        _queueSpot.Clear();

        for (int i = 0; i < _listSpotConfigs.Count; ++i)
        {
            MedicalGameSpotObj spotObj = MedicalGameSpotObj.New();
            spotObj.Obj.transform.SetParent(_spotContent);
            spotObj.Obj.transform.localPosition = Vector3.zero;
            spotObj.Obj.transform.localScale = Vector3.one;

            spotObj.MedicalGameSpot.SetConfig(_listSpotConfigs[i]);

            spotObj.Obj.SetActive(true);

            _listSpotObjs.Add(spotObj);
            _queueSpot.Enqueue(spotObj.MedicalGameSpot);
        }
    }

    void Update()
    {
        if (!_isOpenthreatment)
        {
            return;
        }

        // Progress grows with real time the whole time treatment is open, including during delays,
        // animations and rounds. It is clamped at _threatmentTime.
        AddThreatment(Time.deltaTime);

        // The callback is cleared after one call, so it fires at most once. Completion found at a
        // round's end is handled in FixedUpdate instead, which clears the callback first so that
        // this branch only closes treatment.
        if (IsCompletteThreatment)
        {
            if (null != _onCompleteThreatmentHandle)
            {
                _onCompleteThreatmentHandle();
                _onCompleteThreatmentHandle = null;
            }

            _isOpenthreatment = false;
            return;
        }
    }

    void FixedUpdate()
    {
        if (!_isOpenthreatment)
        {
            return;
        }

        if (!IsStart)
        {
            return;
        }
        // The angle drops by speed times the fixed step. At speed 50 with a 0.02 s step, that is 1
        // degree per step, so a full 180 degree sweep takes 3.6 s.
        float ztargetAngle = _pointer.localEulerAngles.z - Time.fixedDeltaTime * _pointerRotaSpeed;

        //限制三刀两区，会停止的机制
        if (ztargetAngle < -POINTER_ANGLE_BORDER)
        {
            ztargetAngle = -POINTER_ANGLE_BORDER;
        }
        _pointer.localEulerAngles = new Vector3(_pointer.localEulerAngles.x, _pointer.localEulerAngles.y, ztargetAngle);

        //检查点划过区域
        if (_queueSpot.Count > 0)
        {
            // Only the front spot can be missed. When the pointer's left edge has passed its end,
            // no press can still hit it, so it is marked as an error, every remaining spot is
            // greyed out and the round is flagged as failed.
            var spot = _queueSpot.Peek();
            if (PointerLeftAngle > spot.MaxAngle)
            {
                _queueSpot.Dequeue().ShowTips(MedicalGameSpot.SpotTipsType.Error);

                //禁用剩下的
                while (_queueSpot.Count > 0)
                {
                    _queueSpot.Dequeue().ShowTips(MedicalGameSpot.SpotTipsType.Disble);
                }
                IsCorrect = false;
            }

        }




        //检查是否终止
        if (PointerAngle >= POINTER_ANGLE_BORDER)
        {            
            // The round ends once the pointer reaches 180 degrees. It is rewarded only if no spot
            // failed during it, and a round with no presses and no passed spots still counts as
            // correct.
            if (IsCorrect)
            {
                _txtCorrectTips.text = LanguageManager.Instance.GetValue(1013001);
                IncreaseThreatmentProc();                
            }
            else
            {
                _txtCorrectTips.text = LanguageManager.Instance.GetValue(1013002);
                ReduceThreatmentProc();
            }            
            // Clearing IsStart stops pointer motion and input and lets IsCompletteThreatment
            // become true.
            IsStart = false;

            //播动画
            if (IsCompletteThreatment)
            {
                // The callback is dropped here so Update cannot fire it as well. Completion is
                // routed through the dialog after its out-animation.
                _onCompleteThreatmentHandle = null;
                BaseDialog<MedicalMiniGameDialog>.Instance.PlayMiniGameOut(() => {
                    BaseDialog<MedicalMiniGameDialog>.Instance.OnCompleteThreatment();
                });
            }
            else
            {
                BaseDialog<MedicalMiniGameDialog>.Instance.PlayMiniGameOut(ReloadNextMiniGame);
            }
        }
               
    }

    private void RandomSpotConfig(int maxCount, int minAngle, int maxAngle)
    {
        _listSpotConfigs.Clear();

        // Each zone size is an integer from minAngle up to but not including maxAngle, plus
        // MIN_SPOT_GAP. Sizes are then accepted from the back while the running total plus
        // RIGHT_MIN_GAP stays within 160; a size that would exceed this is dropped.
        List<float> listRandomAngles = new List<float>();
        for (int i = 0; i < maxCount; ++i)
        {
            listRandomAngles.Add(Random.Range(minAngle, maxAngle) + MIN_SPOT_GAP);
        }

        float totalAngle = 0;
        for (int i = listRandomAngles.Count - 1; i >= 0; --i)
        {
            if (totalAngle + listRandomAngles[i] + RIGHT_MIN_GAP > SPOT_TOAL_ANGLE_RANGE)
            {
                listRandomAngles.Remove(listRandomAngles[i]);
            }
            else
            {
                totalAngle += listRandomAngles[i];
            }
        }

        //播放区域角度的值 减去方块占去的色块
        float spotArea = SPOT_TOAL_ANGLE_RANGE - totalAngle - RIGHT_MIN_GAP;

        //带背景的起始角度
        float startAngle = MIN_START_ANGLE;

        // The free slack left after the sizes and the right margin is handed out as random gaps,
        // each drawn from whatever slack remains. For example, sizes 15.5, 18.5 and 21.5 total
        // 55.5, leaving 160 - 55.5 - 8 = 96.5. A first gap of 30 then starts the first arc at 50.
        for (int i = 0; i < listRandomAngles.Count; ++i)
        {
            float currentAngle = Random.Range(0, spotArea);
            MedicalGameSpot.SpotType spotType = MedicalGameSpot.RandomSpotType();

            startAngle += currentAngle;
            spotArea -= currentAngle;

            // The stored width subtracts MIN_SPOT_GAP while startAngle advances by the full size,
            // leaving at least 3.5 degrees between neighbours. The first arc from the example
            // spans 50 to 62, and the next can start at 65.5 at the earliest. The last arc ends no
            // later than 20 + 160 - 8 - 3.5 = 168.5, before the 180 stop.
            MedicalGameSpot.SpotConfig spotConfig = new MedicalGameSpot.SpotConfig(startAngle, listRandomAngles[i] - MIN_SPOT_GAP, spotType);
            startAngle += listRandomAngles[i];
            _listSpotConfigs.Add(spotConfig);            
        }
    }
    #region Spot
    /// <summary>
    /// Each press consumes the front spot whether it hits or misses. A miss greys out every spot
    /// behind it and fails the round. Presses before a round starts or after the queue empties are
    /// ignored.
    /// </summary>
    public void CheckSpot(MedicalGameSpot.SpotType spotType)
    {
        if (!IsStart)
        {
            return;
        }

        if (_queueSpot.Count <= 0)
        {
            return;
        }

        var spot = _queueSpot.Dequeue();
        bool isCorrect = spot.CheckPointerIsCorrecct(PointerLeftAngle, PointerRightAngle, spotType);

        if (isCorrect)
        {
            spot.ShowTips(MedicalGameSpot.SpotTipsType.Correct);
        }
        else
        {
            spot.ShowTips(MedicalGameSpot.SpotTipsType.Error);

            //禁用剩下的
            while (_queueSpot.Count > 0)
            {
                _queueSpot.Dequeue().ShowTips(MedicalGameSpot.SpotTipsType.Disble);
            }            
            IsCorrect = false;
        }
    }
    #endregion

    #region Threatment


    private void StartTreatment(float threatmentTime, float gameDelayMin, float gameDelayMax, float pointerRotaSpeed, OnCompleteThreatmentHandle onCompleteThreatmentHandle)
    {
        _threatmentTime = threatmentTime;
        _miniGameDelayMin = gameDelayMin;
        _miniGameDelayMax = gameDelayMax;
        _pointerRotaSpeed = pointerRotaSpeed;

        _curThreatmentTime = 0;
        _isOpenthreatment = true;
        IsLoadingMiniGame = false;

        // The reload only schedules a delayed callback, so the handler assigned on the next line
        // is in place before any round starts.
        ReloadNextMiniGame();
        _onCompleteThreatmentHandle = onCompleteThreatmentHandle;
    }

    /// <summary>
    /// This overload must be used because it stores _config, which ReloadNextMiniGame reads when
    /// deploying spots.
    /// </summary>
    public void StartTreatment(MedicalMiniGameConfigContent config, OnCompleteThreatmentHandle onCompleteThreatmentHandle)
    {
        _config = config;
        StartTreatment(_config.ThreatmentTime, _config.DelayMin, _config.DelayMax, _config.PointerRotaSpeed, onCompleteThreatmentHandle);
    }

    void IncreaseThreatmentProc()
    {
        // A correct round adds a fifth of the treatment time; with 30 s that is 6 s, or 20%
        // progress.
        AddThreatment(INCREASE_THREATMENT_PRECENT * _threatmentTime);
    }

    void ReduceThreatmentProc()
    {
        AddThreatment( - REDUCE_THREATMENT_PRECENT * _threatmentTime);
    }

    #endregion
    #endregion

    public float ThreatmentProc
    {
        get
        {
            return _curThreatmentTime / _threatmentTime;
        }
    }

    private void AddThreatment(float value)
    {
        // Progress is clamped to 0 through _threatmentTime, so a penalty can never push it below
        // zero.
        _curThreatmentTime += value;
        if (_curThreatmentTime < 0)
        {
            _curThreatmentTime = 0;
        }
        if (_curThreatmentTime > _threatmentTime)
        {
            _curThreatmentTime = _threatmentTime;
        }
    }

    #region othe

    float _miniGameDelayMin;
    float _miniGameDelayMax;
    private void ReloadNextMiniGame()
    {
        // Random.Range with float arguments can return either bound. The delayed callback checks
        // again that treatment is still open and that no round is running, so a BreakOff during
        // the wait cancels the round.
        float delay = Random.Range(_miniGameDelayMin, _miniGameDelayMax);
        TimerManager.Instance.AddDelayInvoke(delay, () => {
            if (_isOpenthreatment && !IsStart)
            {
                DeploySpot(_config.SpotMaxCount, _config.MinSpotAngle, _config.MaxSpotAngle);
                // IsLoadingMiniGame keeps completion from triggering during the in-animation, and
                // it is cleared only when the round actually starts.
                IsLoadingMiniGame = true;

                BaseDialog<MedicalMiniGameDialog>.Instance.PlayMiniGameIn(() =>
                {
                    IsLoadingMiniGame = false;
                    StartGame();
                });
            }
        });
    }


    /// <summary>
    /// Dropping the callback and closing treatment stops both Update and FixedUpdate. Clearing the
    /// flags makes a pending delayed reload skip deployment, and the pooled spots are recycled.
    /// </summary>
    public void BreakOff()
    {
        _onCompleteThreatmentHandle = null;
        _isOpenthreatment = false;
        IsStart = false;
        IsLoadingMiniGame = false;
        RecyleSpotObj();
        _listSpotConfigs.Clear();
        _queueSpot.Clear();
    }


    #endregion


}
