using UnityEngine;

/// <summary>
/// 车的声音：引擎声与警报声，各用车上一个循环播放的 AudioSource；声音开关关闭时不播放
/// </summary>
public class AudioController : MonoBehaviour
{
    public AudioSource VehicleSound;

    public AudioSource AlarmSound;

    private void Awake()
    {
        VehicleSound = transform.Find("VehicleSound").GetComponent<AudioSource>();
        AlarmSound = transform.Find("AlarmSound").GetComponent<AudioSource>();
    }

    public void PlayVehicleSound()
    {
        if (PlayerPrefsTools.SoundSwitchIsOn)
        {
            VehicleSound.Play();
        }
    }

    public void StopVehicleSound()
    {
        VehicleSound.Stop();
    }

    public void PlayAlarmSound()
    {
        if (PlayerPrefsTools.SoundSwitchIsOn)
        {
            AlarmSound.Play();
        }
    }

    public void StopAlarmSound()
    {
        AlarmSound.Stop();
    }
}
