/*
 * Drives a top-down map camera rig that tracks a target's ground position, with optional turning
 * to the target's heading. Init caches the child camera, switches rotation following off, zeroes
 * the rig's rotation, disables rendering and hides the object. LateUpdate always moves the rig
 * onto the target's flattened position, and rotates it only while FollowRota is set. SetFollowRota
 * toggles that flag.
 */
using UnityEngine;

public class CameraMapLookDown : MonoBehaviour, ICamera
{
    private Camera _camera;
    public static CameraMapLookDown BuildBind(GameObject root)
    {
        CameraMapLookDown spot = root.GetComponent<CameraMapLookDown>();

        if (null != spot)
        {
            return spot;
        }

        spot = root.AddComponent<CameraMapLookDown>();
        spot.Init();

        return spot;
    }

    private void Init()
    {
        _camera = transform.GetComponentInChildren<Camera>();
        FollowRota = false;
        transform.eulerAngles = Vector3.zero;
        CloseRender();
        SetVisble(false);
    }

    public Transform Target = null;

    private void LateUpdate()
    {
        if (null != Target)
        {
            // The target's height is removed, so (4, 10, -2) becomes (4, 0, -2). Rotation is left
            // alone unless FollowRota is set.
            transform.position = Vector3.ProjectOnPlane(Target.position, Vector3.up);
            if (FollowRota)
            {
                //只跟随y轴
                Vector3 ztargetPos = Vector3.ProjectOnPlane(Target.forward, Vector3.up);
                transform.rotation = Quaternion.LookRotation(ztargetPos);                
            }
           
        }

    }

    public void SetFollowTarget(Transform target)
    {
        Target = target;
    }

    /// <summary>
    /// Turning following off resets the rig to zero rotation at once. Without that reset it would
    /// keep the last heading it copied.
    /// </summary>
    public void SetFollowRota(bool followRota)
    {
        FollowRota = followRota;
        if (!followRota)
        {
            transform.eulerAngles = Vector3.zero;
        }
    }

    public bool FollowRota = false;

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
