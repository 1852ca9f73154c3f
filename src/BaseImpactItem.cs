/*
 * Defines what every impact prop shares: a ground-lock flag, breakage and vehicle-damage values,
 * the Rigidbody they act through, and the abstract record, recover, auto-clean, collision, hit and
 * setup operations.
 */
using UnityEngine;

public abstract class BaseImpactItem : MonoBehaviour
{    
    public bool IslockGround; //是否锁地(设置为固定物体)
    public float BreakageImpluse; //能够破坏载具的速度
    public float DamageVehicleCoef; //对载具的速度损失系数
    public Rigidbody CurRigidbody;

    public abstract void RecordOriginalInfo();

    //功能区
    public abstract void RecoverItem(); //恢复原位
    public abstract void OpenAutoClean(); //开启自动清理
    public abstract void Crash(Collision other); //发生碰撞
    public abstract void BeHit(float impulse); //被撞击
    public abstract void InitSetCom(); //初始化设置组建

    public float Mass
    {
        // Reads straight from the Rigidbody, so CurRigidbody must be assigned before Mass is used.
        get { return CurRigidbody.mass; }
    }

    /// <summary>
    /// Makes a locked prop kinematic before its pose is recorded, so the snapshot's lock flag
    /// matches the body's state.
    /// </summary>
    protected virtual void Init()
    {
        if (IslockGround)
        {
            CurRigidbody.isKinematic = true;
        }
        RecordOriginalInfo();
    }
}
