using UnityEngine;

public class VehicleSkin : MonoBehaviour 
{
	/// <summary>
	/// 车身皮肤材质编号
	/// </summary>
	private const int BODY_MAT_INDEX  = 0;

	/// <summary>
	/// 车顶标志贴材质编号
	/// </summary>
	private const int SINGN_MAT_INDEX = 1;

	/// <summary>
	/// 车灯材质编号
	/// </summary>
	private const int LIGHT_MAT_INDEX = 2;

	/// <summary>
	/// 车辆材质组件
	/// </summary>
	public	MeshRenderer	VehicleMeshRenderer;

	/// <summary>
	/// 车身材质
	/// </summary>
	public	Material	BodyMat
	{
		get
		{
			return VehicleMeshRenderer.materials[BODY_MAT_INDEX];
		}
	}
	/// <summary>
	/// 车顶标志贴材质
	/// </summary>
	public	Material	SignMat
	{
		get
		{
			return VehicleMeshRenderer.materials[SINGN_MAT_INDEX];
		}
	}

	/// <summary>
	/// 车灯材质
	/// </summary>
	public	Material	LightMat
	{
		get
		{
			return VehicleMeshRenderer.materials[LIGHT_MAT_INDEX];
		}
	}

	/// <summary>
	/// 设置车身皮肤
	/// </summary>
	public	void	SetBodySkin(Texture texture)
	{
		if (BodyMat != null) {
			BodyMat.mainTexture = texture;
		}
	}

	public	void	SetBodySkin(string texturePath)
	{
		Texture texture = UtilsTools.LoadTexture(texturePath);

		SetBodySkin(texture);
	}

	#if UNITY_EDITOR
	//自动获取组件
	[ContextMenu("自动获取组件")]
	private void InitSetCom()
	{
		VehicleMeshRenderer = transform.Find("VehicleMesh/Body").GetComponent<MeshRenderer>();
	}
	#endif
}
