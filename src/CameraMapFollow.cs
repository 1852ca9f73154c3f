/*
 * Drives a map camera rig that tracks a target on the ground plane and turns with the target's
 * heading. BuildBind adds and initialises the component only when none exists, leaving the cached
 * camera disabled and the object inactive. SetFollowTarget supplies the Transform that LateUpdate
 * copies from. Render and visibility toggles write only when the state actually changes.
 */
using UnityEngine;

public class CameraMapFollow : MonoBehaviour , ICamera {

    private Camera _camera;
    public static CameraMapFollow BuildBind(GameObject root)
    {
        CameraMapFollow spot = root.GetComponent<CameraMapFollow>();

        if (null != spot)
        {
            return spot;
        }

        spot = root.AddComponent<CameraMapFollow>();
        spot.Init();

        return spot;
    }

    private void Init()
    {
        _camera = transform.GetComponentInChildren<Camera>();
        CloseRender();
        SetVisble(false);
    }

    public Transform Target = null;

    /// <summary>
    /// LateUpdate runs after Update, so the target has already moved this frame. Projecting onto
    /// the up plane drops height, so a target at (5, 3, 2) puts the rig at (5, 0, 2). The heading
    /// uses the target's forward flattened the same way, which ignores pitch and roll.
    /// </summary>
    private void LateUpdate()
    {
        if (null != Target)
        {
            transform.position = Vector3.ProjectOnPlane(Target.position, Vector3.up) ;

            //只跟随y轴
            Vector3 ztargetPos = Vector3.ProjectOnPlane(Target.forward, Vector3.up);
            transform.rotation = Quaternion.LookRotation(ztargetPos);
        }

    }

    public void SetFollowTarget(Transform target)
    {
        Target = target;                      
    }

    #region Camera

    public Camera Camera
    {
        get
        {
            return _camera;
        }
    }

    void EnableCamera(bool isEnable)
    {
        if (_camera.enabled != isEnable)
        {
            _camera.enabled = isEnable;
        }
    }

    public void OpenRender()
    {
        EnableCamera(true);
    }

    public void CloseRender()
    {
        EnableCamera(false);
    }
    #endregion

    public void SetVisble(bool isVisble)
    {
        if (gameObject.activeSelf != isVisble)
        {
            gameObject.SetActive(isVisble);
        }
    }
}
