/*
 * Marks a placement point: SetVehiclePos copies this transform's position and rotation onto a
 * vehicle, and SetCameraPos copies those of the child named CameraVehiclePos onto a camera.
 */
using UnityEngine;

[SerializeField]
public class VehicleShowPos : MonoBehaviour {

	private const string CAMERA_SHOW_POS = "CameraVehiclePos";

	private Transform _cameraPos;

	private void Awake()
	{
		// Found in Awake, so the camera members need this child and must not be read before Awake
		// runs.
		_cameraPos = transform.Find(CAMERA_SHOW_POS);
	}

	public Vector3 ShowPosition
	{
		get
		{
			return this.transform.position;
		}
	}

	public Quaternion ShowRotation
	{
		get
		{
			return this.transform.rotation;
		}
	}

	public void SetVehiclePos(Transform vehicle)
	{
		vehicle.position = this.ShowPosition;
		vehicle.rotation = this.ShowRotation;
	}

	public Vector3 CameraPosition
	{
		get
		{
			return this._cameraPos.position;
		}
	}

	public Quaternion CameraRotation
	{
		get
		{
			return this._cameraPos.rotation;
		}
	}

	public	void	SetCameraPos(Transform camera)
	{
		camera.position = this.CameraPosition;
		camera.rotation = this.CameraRotation;
	}

	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(this.transform.position, "汽车展示点.png", true);   
	}

}
