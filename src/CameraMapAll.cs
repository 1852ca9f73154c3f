/*
 * Wraps a camera on a map object behind ICamera. BuildBind returns an existing component
 * unchanged, or adds one and runs Init. Init caches the first Camera found on the object or its
 * children, turns rendering off and deactivates the object. OpenRender, CloseRender and SetVisble
 * then change each state only when it differs from the requested one.
 */
using UnityEngine;

public class CameraMapAll : MonoBehaviour, ICamera
{
    private Camera _camera;    
    public static CameraMapAll BuildBind(GameObject root)
    {
        CameraMapAll spot = root.GetComponent<CameraMapAll>();

        if (null != spot)
        {
            return spot;
        }

        spot = root.AddComponent<CameraMapAll>();
        spot.Init();

        return spot;
    }

    private void Init()
    {
        _camera = transform.GetComponentInChildren<Camera>();
        CloseRender();
        SetVisble(false);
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
