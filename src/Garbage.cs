/*
 * Turns a garbage item into a free-moving physics prop. It has mass 10, breakage value 0 and
 * damage coefficient 0.001, and it is not ground-locked, so it stays non-kinematic. InitSetCom
 * sets these values, records the pose and restores it. RecoverItem snaps the item back, clears the
 * auto-clean state and re-enables gravity and collision. Once OpenAutoClean is called, Update
 * deactivates the item after it has lain nearly still for more than 4 seconds.
 */
using UnityEngine;

public class Garbage : BaseImpactItem
{
    // 【可变参数】
    private const int AUTO_CLEAN_DELAY = 4; //自动清理延时
    private const float AUTO_CLEAN_CHECK_SPEED = 0.1f; //自动清理速度检查阈值 
    private const int BREKAGE_IMPLUSE = 0; //破坏载具速度阈值
    private const float DAMAGE_VEHICLE_COEF = 0.001f; //对载具速度造成率 

    // 【不可变参数】
    private const int MASS = 10; //质量

    [Header("【-----恢复参数----】")]
    public Vector3 OriginalPosition; //原始设置位置
    public Quaternion OtignalRatation; //原点旋转
    public bool OriginalIsUnlockGround; //原始是否锁地设置
    public BoxCollider Collider;

    //Flag
    private bool _isOpenAutoClean; //是否开开启自动清理 (AUTO_CLEAN_DELAY秒内速度小于AUTO_CLEAN_CHECK_SPEED 就清理掉)
    /// <summary>
    /// Seconds spent below AUTO_CLEAN_CHECK_SPEED since the last faster frame.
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
        _isOpenAutoClean = false;
        _waitToCleanTime = 0;
        // With the recorded lock false, the body stays non-kinematic, so the item can be knocked
        // around again after recovery.
        CurRigidbody.isKinematic = IslockGround;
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
                // Example at 30 fps, with deltaTime about 0.033: 121 slow frames in a row push the
                // total past 4 and hide the item; a single fast frame resets the count.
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
        // Physics is switched off before the object is disabled; only RecoverItem's OpenPhysics
        // turns it back on.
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
        Collider = transform.GetComponent<BoxCollider>();
        // Unlocked, so RecoverItem below leaves the Rigidbody dynamic from the start.
        IslockGround = false;
        BreakageImpluse = BREKAGE_IMPLUSE;
        DamageVehicleCoef = DAMAGE_VEHICLE_COEF;
        CurRigidbody.mass = MASS;
        RecordOriginalInfo();
        // Runs after the snapshot, so recovery applies exactly the pose and lock flag just
        // recorded.
        RecoverItem();
    }
}
