/*
 * Component on a vehicle prefab's root that holds its id and gathers its parts: the controller,
 * damage, gearbox, impact, lights, effects, audio and the task trigger collider. Init must run
 * first, since it fills those references and binds child objects by name. InitSettingVehicle then
 * sets the layer and, for a showroom car, turns off driving and collisions.
 */
using UnityEngine;

/// <summary>
/// 车辆预制体根节点上的数据组件：记录车辆Id，并汇总车上的控制器、变速箱、灯光、特效、声音和撞击组件
/// </summary>
public class VehicleData : MonoBehaviour
{
    public enum VehicleDataType
    {
        ForDrive,       //驾驶用
        ForExhibition,  //展示用
    }

    private int _vehicleId;

    /// <summary>
    /// Read-only; only Init sets it.
    /// </summary>
    public int VehicleId
    {
        get { return _vehicleId; }
    }

    public GameObject VehicleObj
    {
        get { return gameObject; }
    }

    public EVP.VehicleController VehicleController;
    public EVP.VehicleDamage VehicleDamage;
    public GearBox GearBox;
    public VehicleImpact VehicleImpact;
    public VehicleLight VehicleLight;
    public VehicleEffect VehicleEffect;
    public AudioController AudioController;

    /// <summary>
    /// 任务触发器识别车辆用的碰撞体（标签 TaskTrigger）
    /// </summary>
    public Collider VehicleTaskCollider;

    public void Init(int vehicleId)
    {
        _vehicleId = vehicleId;
        VehicleController = GetComponent<EVP.VehicleController>();
        VehicleDamage = GetComponent<EVP.VehicleDamage>();
        GearBox = GetComponent<GearBox>();
        VehicleLight = GetComponent<VehicleLight>();
        VehicleEffect = GetComponent<VehicleEffect>();
        AudioController = GetComponent<AudioController>();
        // Init needs children named TaskCollider, BrakeLight, SignalLight with B and A, TailGasPos
        // and BrokenEffectPos, and VehicleLight and VehicleEffect on the root, because each result
        // is used right away without a null check.
        VehicleTaskCollider = transform.Find("TaskCollider").GetComponent<Collider>();
        VehicleImpact = VehicleImpact.BuildBind(gameObject);

        // 各部件引用的子物体(编辑器里由各自的"自动获取组件"设置)，按子物体名称绑定
        VehicleLight.BrakeLight = transform.Find("BrakeLight").gameObject;
        VehicleLight.AlarmLightAnim = transform.Find("SignalLight").GetComponent<Animation>();
        VehicleLight.AlarmLightBlue = transform.Find("SignalLight/B").gameObject;
        VehicleLight.AlarmLightRed = transform.Find("SignalLight/A").gameObject;
        VehicleEffect.TailGasPos = transform.Find("TailGasPos");
        VehicleEffect.BrokenEffectPos = transform.Find("BrokenEffectPos");
    }

    /// <summary>
    /// 按用途设置层；展示用的车不受控制、不参与碰撞
    /// </summary>
    public void InitSettingVehicle(VehicleDataType vehicleDataType)
    {
        // Only the root gets the layer; child objects keep their own.
        gameObject.layer = LayerMask.NameToLayer(vehicleDataType == VehicleDataType.ForDrive ? LayersName.DriveVehicle : LayersName.ExhibitionVehicle);
        if (vehicleDataType == VehicleDataType.ForExhibition)
        {
            VehicleController.enabled = false;
            // Kinematic so physics no longer moves the car, while the disabled controller stops
            // writing velocity.
            GetComponent<Rigidbody>().isKinematic = true;
            // The true argument includes inactive children, and VehicleTaskCollider is among them,
            // so a showroom car never trips task triggers; ForDrive leaves controller, rigidbody
            // and colliders as they are.
            foreach (Collider collider in GetComponentsInChildren<Collider>(true))
            {
                collider.enabled = false;
            }
        }
    }

    public void SetVisble(bool isVisble)
    {
        gameObject.SetActive(isVisble);
    }
}
