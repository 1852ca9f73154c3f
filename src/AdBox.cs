/*
 * Turns an ad box into a resettable physics prop that snapshots its pose, restores it and hides
 * itself once it settles. InitSetCom is run from the Inspector context menu. It tags the object,
 * finds or adds a Rigidbody, and applies the ad box's mass, breakage and vehicle-damage values. It
 * then records the pose and immediately restores it. OpenAutoClean arms the per-frame check in
 * Update, and RecoverItem disarms it. RecordOriginalInfo must run before RecoverItem, or recovery
 * moves the box to whatever the snapshot fields last held.
 */
using UnityEngine;

public class AdBox : BaseImpactItem
{
    // 【可变参数】
    private const int AUTO_CLEAN_DELAY = 4; //自动清理延时
    private const float AUTO_CLEAN_CHECK_SPEED = 0.1f; //自动清理速度检查阈值 
    private const int BREKAGE_IMPLUSE = 10000; //破坏载具速度阈值
    private const float DAMAGE_VEHICLE_COEF = 0.1f; //对载具速度造成率 

    // 【不可变参数】
    private const int MASS = 80; //质量

    [Header("【-----恢复参数----】")]
    public Vector3 OriginalPosition; //原始设置位置
    public Quaternion OtignalRatation; //原点旋转
    public bool OriginalIsUnlockGround; //原始是否锁地设置
    public BoxCollider Collider;

    //Flag
    private bool _isOpenAutoClean; //是否开开启自动清理 (AUTO_CLEAN_DELAY秒内速度小于AUTO_CLEAN_CHECK_SPEED 就清理掉)
    /// <summary>
    /// Seconds of unbroken slow movement; any frame at or above AUTO_CLEAN_CHECK_SPEED resets it,
    /// and so does RecoverItem.
    /// </summary>
    private float _waitToCleanTime;

    private void Awake()
    {
        _isOpenAutoClean = false; 
    }

    public override void RecordOriginalInfo()
    {
        OriginalPosition = transform.position;
        OtignalRatation = transform.rotation;
        OriginalIsUnlockGround = IslockGround;
    }
    public override void RecoverItem()
    {
        transform.position = OriginalPosition;
        transform.rotation = OtignalRatation;
        IslockGround = OriginalIsUnlockGround;
        // A locked box becomes kinematic, so physics never moves it; an unlocked one falls and can
        // be pushed.
        CurRigidbody.isKinematic = IslockGround;
        _isOpenAutoClean = false;
        _waitToCleanTime = 0;
        OpenPhysics();
    }
    public override void OpenAutoClean()
    {
        _isOpenAutoClean = true;
    }
    public override void Crash(Collision other)
    {
        
    }
    public override void BeHit(float impulse)
    {
        
    }
    private void Update()
    {
        // 逻辑小于某个速度就自动清理
        if (_isOpenAutoClean == true)
        {
            var curSpeed = UtilsTools.GetSpeed(CurRigidbody);
            if (curSpeed < AUTO_CLEAN_CHECK_SPEED)
            {
                _waitToCleanTime += Time.deltaTime;
                // The test is strictly greater than. At 60 fps, with deltaTime about 0.0167, the
                // box must stay slow for 241 consecutive frames before it is hidden.
                if (_waitToCleanTime > AUTO_CLEAN_DELAY)
                {
                    ClosePhysics();
                    this.gameObject.SetActive(false);
                }
            }
            else
            {
                _waitToCleanTime = 0f;
            }
        }
    }
    private void ClosePhysics()
    {
        CurRigidbody.useGravity = false;
        Collider.enabled = false;
    }
    private void OpenPhysics()
    {
        Collider.enabled = true;
        CurRigidbody.useGravity = true;
    }
    [ContextMenu("初始化设置组件")]
    public override void InitSetCom()
    {
        UtilsTools.SetTag(gameObject, "ImpactItem");
        CurRigidbody = transform.GetComponent<Rigidbody>();
        if (CurRigidbody == null)
        {
            CurRigidbody = gameObject.AddComponent<Rigidbody>();
        }
        // Needs a BoxCollider on this object; otherwise Collider stays null and OpenPhysics,
        // reached through RecoverItem below, throws.
        Collider = transform.GetComponent<BoxCollider>();
        IslockGround = true;
        BreakageImpluse = BREKAGE_IMPLUSE;
        DamageVehicleCoef = DAMAGE_VEHICLE_COEF;
        CurRigidbody.mass = MASS;
        RecordOriginalInfo();
        RecoverItem();
    }
}
