/*
 * Keeps a camera behind and above a target vehicle and aims it at a point over the car.
 * ChangeTarget sets the car and its distance and height settings together, then snaps the camera
 * into place. After that, LateUpdate eases the position toward the follow point each frame and
 * re-aims.
 */
using UnityEngine;

/// <summary>
/// 驾驶跟随相机：按相机配置停在车后上方，看向车上方一点，平滑跟随车的位置与朝向
/// </summary>
public class CameraFollowDrive : MonoBehaviour, ICamera
{
    private const float FOLLOW_SPEED = 5f;

    private Camera _camera;
    private EVP.VehicleController _target;
    private CameraViewConfigContent _config;

    public static CameraFollowDrive BuildBind(GameObject root)
    {
        CameraFollowDrive spot = root.GetComponent<CameraFollowDrive>();
        if (null != spot)
        {
            return spot;
        }
        spot = root.AddComponent<CameraFollowDrive>();
        spot.Init();
        return spot;
    }

    private void Init()
    {
        _camera = transform.GetComponentInChildren<Camera>();
        CloseRender();
        SetVisble(false);
    }

    public void ChangeTarget(EVP.VehicleController target, CameraViewConfigContent config)
    {
        // Target and config are set as a pair, and the follow and look points need both of them.
        _target = target;
        _config = config;
        ResetCameraPosToLookVehicle();
    }

    /// <summary>
    /// 镜头立即回到车的正后方看向车
    /// </summary>
    public void ResetCameraPosToLookVehicle()
    {
        transform.position = FollowPosition;
        transform.rotation = Quaternion.LookRotation(LookPosition - transform.position);
    }

    private Vector3 FollowPosition
    {
        get
        {
            // The car's forward is flattened onto the ground, so pitch does not lift or drop the
            // camera. For example, with Distance 6 and Height 2, a car at the origin facing +z
            // gives a follow point of (0, 2, -6).
            Vector3 back = Vector3.ProjectOnPlane(_target.transform.forward, Vector3.up).normalized * -_config.Distance;
            return _target.transform.position + back + Vector3.up * _config.Height;
        }
    }

    private Vector3 LookPosition
    {
        get { return _target.transform.position + Vector3.up * _config.ViewHeight; }
    }

    private void LateUpdate()
    {
        // Until ChangeTarget has run there is nothing to follow.
        if (_target == null)
        {
            return;
        }
        // Each frame the camera closes a fraction of the gap equal to 5 × deltaTime. At 60 fps
        // that is about 8% of the gap, so the lag depends on frame rate, and Lerp clamps the
        // fraction at 1 when a frame runs longer than 0.2 s.
        transform.position = Vector3.Lerp(transform.position, FollowPosition, FOLLOW_SPEED * Time.deltaTime);
        transform.rotation = Quaternion.LookRotation(LookPosition - transform.position);
    }

    #region Camera

    public void OpenRender()
    {
        _camera.enabled = true;
    }

    public void CloseRender()
    {
        _camera.enabled = false;
    }
    #endregion

    public void SetVisble(bool isVisble)
    {
        gameObject.SetActive(isVisble);
    }
}
