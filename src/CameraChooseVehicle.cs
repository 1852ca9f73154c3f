/*
 * Wraps the child Camera of the vehicle showcase object. BuildBind attaches this component at most
 * once and returns the existing one on later calls. A new camera starts with rendering off and its
 * object hidden until a caller opens and shows it.
 */
using UnityEngine;

/// <summary>
/// 选车展示相机：由车辆展示点摆放，渲染到开始界面的 RenderTexture
/// </summary>
public class CameraChooseVehicle : MonoBehaviour, ICamera
{
    private Camera _camera;

    public static CameraChooseVehicle BuildBind(GameObject root)
    {
        CameraChooseVehicle spot = root.GetComponent<CameraChooseVehicle>();
        if (null != spot)
        {
            return spot;
        }
        spot = root.AddComponent<CameraChooseVehicle>();
        // Init runs only on a newly added component, so binding again does not reset a camera that
        // is already open.
        spot.Init();
        return spot;
    }

    private void Init()
    {
        _camera = transform.GetComponentInChildren<Camera>();
        CloseRender();
        SetVisble(false);
    }

    public void SetTargetTexture(RenderTexture texture)
    {
        _camera.targetTexture = texture;
    }

    #region Camera

    /// <summary>
    /// Drawing needs both this and SetVisble(true), since an enabled camera on an inactive object
    /// draws nothing.
    /// </summary>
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
