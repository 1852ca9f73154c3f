using CitySimulation;
using UnityEngine;

/// <summary>
/// The navigation arrow: it floats over the vehicle and turns towards the mission target.
/// </summary>
public class TaskArrow : MonoBehaviour
{
    /// <summary>
    /// 箭头在车上方的高度
    /// </summary>
    private static Vector3 OFFSET = new Vector3(0, 3, 0);

    private VehicleData _vehicle;
    private Transform _target;

    public void OpenNavigation(VehicleData vehicle, Transform target)
    {
        _vehicle = vehicle;
        _target = target;
        gameObject.SetActive(true);
    }

    public void CloseNavigation()
    {
        _target = null;
        gameObject.SetActive(false);
    }

    void LateUpdate()
    {
        transform.position = _vehicle.transform.position + OFFSET;
        // Turns only round the vertical axis, so the arrow stays level whatever the height of the
        // target.
        transform.LookAt(new Vector3(_target.position.x, transform.position.y, _target.position.z));
    }
}
