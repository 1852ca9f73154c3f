/*
 * Plays UI sounds from one object, adding an AudioSource for a sound type the first time that type
 * is asked for. Delays go through TimerManager, and the sound switch is checked only when the
 * sound actually starts.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI sound effects, one AudioSource per sound type. Nothing plays while the sound switch is off.
/// </summary>
public class UISounds : BaseSinglton<UISounds>
{
    public enum UISoundType
    {
        BtnClick,
        UpgradeSuccess,
        GetMoney,
        MedicalMiniGame
    }

    private const string SOUND_PATH = "Sound/UI/";

    private Dictionary<UISoundType, AudioSource> _dicAudioSource = new Dictionary<UISoundType, AudioSource>();

    public void PlaySound(UISoundType soundType, float delay = 0f)
    {
        if (delay > 0)
        {
            // The delayed call re-enters with delay 0, so the switch is read at play time;
            // TimerManager counts Time.deltaTime, so the wait freezes while the game is paused.
            TimerManager.Instance.AddDelayInvoke(delay, () => PlaySound(soundType));
        }
        else if (PlayerPrefsTools.SoundSwitchIsOn)
        {
            GetAudioSource(soundType).Play();
        }
    }

    public void StopSound(UISoundType soundType)
    {
        GetAudioSource(soundType).Stop();
    }

    private AudioSource GetAudioSource(UISoundType soundType)
    {
        AudioSource audioSource;
        if (!_dicAudioSource.TryGetValue(soundType, out audioSource))
        {
            audioSource = gameObject.AddComponent<AudioSource>();
            // The clip path is SOUND_PATH plus the enum name, as in "Sound/UI/BtnClick"; a source
            // is reused, so playing again restarts the sound instead of overlapping it.
            audioSource.clip = Resources.Load<AudioClip>(SOUND_PATH + soundType);
            _dicAudioSource.Add(soundType, audioSource);
        }
        return audioSource;
    }
}
