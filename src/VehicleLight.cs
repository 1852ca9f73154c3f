using UnityEngine;

public class VehicleLight : MonoBehaviour 
{
	private const string ANIM_NAME_ALARM = "AmbulanceSignaLight";

	public	GameObject		BrakeLight;

	public	Animation		AlarmLightAnim;

	public	GameObject		AlarmLightBlue;

	public	GameObject		AlarmLightRed;

	public void InitSetting()
	{
		CloseBrakeLight();
		CloseAlarmLight();
	}

	public void OpenBrakeLight()
	{
		BrakeLight.SetActive(true);
	}

	public void CloseBrakeLight()
	{
		BrakeLight.SetActive(false);
	}

	public void OpenAlarmLight()
	{
		if(AlarmLightAnim != null)
			AlarmLightAnim.Play(ANIM_NAME_ALARM);
	}

	public void CloseAlarmLight()
	{
		if (AlarmLightAnim != null) 
		{
			AlarmLightAnim.Stop ();

			AlarmLightBlue.SetActive (false);
			AlarmLightRed.SetActive (false);
		}
	}

#if UNITY_EDITOR
	[ContextMenu("自动获取组件")]
	private void InitSetCom()
	{
		BrakeLight = transform.Find("BrakeLight").gameObject;

		AlarmLightAnim = transform.Find("SignalLight").GetComponent<Animation>();

		AlarmLightBlue = AlarmLightAnim.transform.Find("B").gameObject;

		AlarmLightRed = AlarmLightAnim.transform.Find("A").gameObject;
	}
	#endif
}
