/*
 * Runs startup work in a fixed order when its scene starts: the ad manager build, a counter
 * refresh and evaluation-panel flag reset, screen fitting to the design PPI of 350, first-launch
 * language setup and notification scheduling. Only after all of that does it load scene index 2.
 */
using UnityEngine;

public class FirstIn : MonoBehaviour
{
    void Start()
    {
        AlneNorAdManager.Instance.Build();
        Init();
        UtilsTools.FitScreen(GameConfig.DESGIN_PPI);
        // The first-in flag is cleared right after the language setup, so later launches skip that
        // setup.
        if (PlayerPrefsTools.IsFirstIn)
        {
            LanguageManager.Instance.LanugageDependentSystem();
            PlayerPrefsTools.SetIsFirstIn(false);
        }

        PushForGame();

        SceneMoudle.SceneManager.Instance.LoadSceneByIndex(2);
    }

    private void PushForGame()
    {
        LocalNotificationHelper.CancleAllNotification();
        LocalNotificationHelper.ShowNotificationRepeated("CityAmbulance", " Good Afternoon!Ambulance Driver, You have a generous bonus waiting for you to get online!Start the pioneer first aid truck journey immediately!", 12, 20, 0,
            86400);

        LocalNotificationHelper.ShowNotificationRepeated("CityAmbulance", "Good Evening!Ambulance Driver, You have a generous bonus waiting for you to get online!Start the pioneer first aid truck journey immediately!", 19, 50, 0,
            86400);
    }

    void Init()
    {
        PlayerData.Instance.RefreshPauseCount();
        PlayerData.Instance.RefreshFailedCount();
        PlayerPrefsTools.SetShowEvaluationPanel(false);
    }

    void Update()
    {
    }
}
