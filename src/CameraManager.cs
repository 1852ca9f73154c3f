/*
 * At the first use of Instance, creates three camera objects under the manager's object and keeps
 * references to them. These are the chase camera and the showcase camera, which start hidden with
 * rendering off, and a third object that holds Projector_CameraFollow.
 */
using UnityEngine;

/// <summary>
/// 城市场景的相机：驾驶跟随相机、选车展示相机和跟随车辆的投影相机，均在代码中创建
/// </summary>
public class CameraManager : BaseSinglton<CameraManager>
{
    public CameraFollowDrive CameraFollowDrive;

    public CameraChooseVehicle CameraChooseVehicle;

    public Projector_CameraFollow Projector_CameraFollow;

    public override void Init()
    {
        CameraFollowDrive = CameraFollowDrive.BuildBind(CreateCamera("CameraFollowDrive"));
        CameraChooseVehicle = CameraChooseVehicle.BuildBind(CreateCamera("CameraChooseVehicle"));
        Projector_CameraFollow = CreateCamera("Projector_CameraFollow").AddComponent<Projector_CameraFollow>();
    }

    private GameObject CreateCamera(string name)
    {
        GameObject cameraGo = new GameObject(name);
        // The Camera is added before binding because both Init methods find it with
        // GetComponentInChildren.
        cameraGo.AddComponent<Camera>();
        cameraGo.transform.SetParent(transform);
        return cameraGo;
    }
}
