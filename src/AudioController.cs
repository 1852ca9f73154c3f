/*
 * Plays and stops the car's engine and alarm sounds through two AudioSources on named child
 * objects. The sound switch is read only when a sound starts, and stopping ignores it.
 */
using UnityEngine;

/// <summary>
/// 车的声音：引擎声与警报声，各用车上一个循环播放的 AudioSource；声音开关关闭时不播放
/// </summary>
public class AudioController : MonoBehaviour
{
    private AudioSource _vehicleSound;

    private AudioSource _alarmSound;

    private void Awake()
    {
        // Both children must exist under this object by Awake, because Find returns null for a
        // missing one and GetComponent on it then throws.
        _vehicleSound = transform.Find("VehicleSound").GetComponent<AudioSource>();
        _alarmSound = transform.Find("AlarmSound").GetComponent<AudioSource>();
    }

    public void PlayVehicleSound()
    {
        if (PlayerPrefsTools.SoundSwitchIsOn)
        {
            _vehicleSound.Play();
        }
    }

    public void StopVehicleSound()
    {
        _vehicleSound.Stop();
    }

    public void PlayAlarmSound()
    {
        if (PlayerPrefsTools.SoundSwitchIsOn)
        {
            _alarmSound.Play();
        }
    }

    public void StopAlarmSound()
    {
        _alarmSound.Stop();
    }
}
