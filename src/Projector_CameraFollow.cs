/*
 * Keeps the shadow projector camera a fixed 10 units straight above the chosen vehicle, updated
 * after each frame's movement.
 */
using UnityEngine;

/// <summary>
/// 车辆阴影的投影相机：停在目标车辆正上方，随车移动
/// </summary>
public class Projector_CameraFollow : MonoBehaviour
{
    private const float HEIGHT = 10f;

    private Transform _target;

    public void ChangeTarget(EVP.VehicleController target)
    {
        _target = target.transform;
    }

    private void LateUpdate()
    {
        // Until ChangeTarget is called, the camera stays where it is.
        if (_target != null)
        {
            transform.position = _target.position + Vector3.up * HEIGHT;
        }
    }
}
