using UnityEngine;

/// <summary>
/// Background music: the main menu (free driving) track or the mission track, looping. It is muted
/// while the sound switch is off, which the settings and pause dialogs change at any time.
/// </summary>
public class BgmSounds : BaseSinglton<BgmSounds>
{
    private const string MAIN_MENU_BGM_PATH = "Sound/Bgm/MainMenu";
    private const string MISSION_BGM_PATH = "Sound/Bgm/Mission";

    private AudioSource _audioSource;

    public override void Init()
    {
        base.Init();
        _audioSource = gameObject.AddComponent<AudioSource>();
        _audioSource.loop = true;
    }

    public void PlayMainMenuBgm()
    {
        PlayBgm(MAIN_MENU_BGM_PATH);
    }

    public void PlayMissionBgm()
    {
        PlayBgm(MISSION_BGM_PATH);
    }

    private void PlayBgm(string path)
    {
        _audioSource.clip = Resources.Load<AudioClip>(path);
        _audioSource.Play();
    }

    private void Update()
    {
        _audioSource.mute = !PlayerPrefsTools.SoundSwitchIsOn;
    }
}
