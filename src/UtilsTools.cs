/*
 * Static helpers used across the game: screen scaling, a date integer, Resources loading, pausing
 * by time scale, going back from a mission to free driving, and lookups of config rows by id in
 * ContentManager's tables. ScreenScale is the only shared state and stays 1 until FitScreen runs.
 * Pausing here also freezes TimerManager's delays and the vehicle update, which both scale by
 * Time.deltaTime.
 */
using UnityEngine;

/// <summary>
/// Small static helpers shared by the game's scripts.
/// </summary>
public static class UtilsTools
{
    #region 屏幕与日期
    /// <summary>
    /// 屏幕缩放：设计PPI与屏幕dpi之比，只在屏幕比设计更密时小于1
    /// </summary>
    public static float ScreenScale = 1;

    public static void FitScreen(int designPPI)
    {
        // Example: designPPI 320 on a 480 dpi screen gives 320 / 480 ≈ 0.67; Unity reports dpi 0
        // when it is unknown, which fails the test and keeps 1.
        ScreenScale = Screen.dpi > designPPI ? designPPI / Screen.dpi : 1;
    }

    /// <summary>
    /// 今天的日期，写作 yyyyMMdd 的整数
    /// </summary>
    public static int GetToday()
    {
        System.DateTime now = System.DateTime.Now;
        // Month and day take two decimal digits each, so values compare with == to detect a new
        // day and sort in calendar order.
        return now.Year * 10000 + now.Month * 100 + now.Day;
    }
    #endregion

    #region 资源与暂停
    public static Sprite LoadSprite(string resPath)
    {
        return Resources.Load<Sprite>(resPath);
    }

    public static Texture LoadTexture(string resPath)
    {
        return Resources.Load<Texture>(resPath);
    }

    /// <summary>
    /// 实例化Resources下的预制体
    /// </summary>
    public static GameObject CreateGameObject(string resPath, Transform parent)
    {
        // Unlike UIManager.LoadInstance, the instance keeps the "(Clone)" suffix in its name.
        return Object.Instantiate(Resources.Load<GameObject>(resPath), parent);
    }

    public static GameObject LoadGameObject(string resPath)
    {
        return CreateGameObject(resPath, null);
    }

    public static void PauseGame()
    {
        // With a zero time scale Time.deltaTime is 0, so per-frame movement and TimerManager
        // delays stop until ResumeGame.
        Time.timeScale = 0;
    }

    public static void ResumeGame()
    {
        Time.timeScale = 1;
    }
    #endregion

    #region 任务
    /// <summary>
    /// 货币名称
    /// </summary>
    public static string MoneyName
    {
        // Looked up on every read, so the name follows the current language table.
        get { return LanguageManager.Instance.GetValue(8003001); }
    }

    /// <summary>
    /// Ends the current mission and goes back to free driving: the mission and its jobs are
    /// destroyed, the vehicle leaves mission state and the HUD is ControlDialog again.
    /// </summary>
    public static void MissionBackFreeDrive()
    {
        MissionManager.Instance.DestroyCurMission();
        CitySimulation.VehicleManager.Instance.MissionBackFreeDriver();
        BgmSounds.Instance.PlayMainMenuBgm();
        // HideAllDialog hides every registered dialog, so ControlDialog must be shown after it or
        // it would be hidden again.
        UIManager.Instance.HideAllDialog();
        ControlDialog.Instance.Show();
        // Runs last, once the mission is gone and the HUD is back, so guide steps see free-drive
        // state.
        GuideEventManager.Instance.InvokeGuideMissionBackFreeDriveHandle();
    }
    #endregion

    #region 街边物品
    /// <summary>
    /// 刚体的速度大小
    /// </summary>
    public static float GetSpeed(Rigidbody rigidbody)
    {
        // Magnitude is unsigned, so reversing also gives a positive speed.
        return rigidbody.velocity.magnitude;
    }

    public static void SetTag(GameObject go, string tag)
    {
        go.tag = tag;
    }
    #endregion

    #region 配置查找
    /// <summary>
    /// Each lookup goes through FindContent, so a missing id logs an error and returns null.
    /// </summary>
    public static VehicleContent FindVehicleContent(int id) { return FindContent(ContentManager.Instance.DicVehicleContents, id); }
    public static CameraViewConfigContent FindCameraViewConfigContent(int id) { return FindContent(ContentManager.Instance.DicCameraViewConfigContents, id); }
    public static TaskContent FindTaskContent(int id) { return FindContent(ContentManager.Instance.DicTaskContents, id); }
    public static MissionContent FindMissionContent(int id) { return FindContent(ContentManager.Instance.DicMissionContents, id); }
    public static JobPickPatientContent FindJobPickPatientContent(int id) { return FindContent(ContentManager.Instance.DicJobPickPatientContents, id); }
    public static JobEndlessPickPatientContent FindJobEndlessPickPatientContent(int id) { return FindContent(ContentManager.Instance.DicJobEndlessPickPatientContents, id); }
    public static MedicalMiniGameConfigContent FindMedicalMiniGameConfigContent(int id) { return FindContent(ContentManager.Instance.DicMedicalMiniGameConfigContents, id); }
    public static PlotContent FindPlotContent(int id) { return FindContent(ContentManager.Instance.DicPlotContents, id); }
    public static GuideExplainContent FindGuideExplainContent(int id) { return FindContent(ContentManager.Instance.DicGuideExplainContents, id); }

    /// <summary>
    /// 按图标类型索引的地图图标配置
    /// </summary>
    public static System.Collections.Generic.Dictionary<MapIconType, MapIconContent> GetMapIconContentsByType()
    {
        System.Collections.Generic.Dictionary<MapIconType, MapIconContent> dic = new System.Collections.Generic.Dictionary<MapIconType, MapIconContent>();
        foreach (MapIconContent content in ContentManager.Instance.DicMapIconContents.Values)
        {
            // Rows sharing a MapIconType overwrite each other, so only the last one enumerated is
            // kept.
            dic[content.MapIconType] = content;
        }
        return dic;
    }

    /// <summary>
    /// 按ID查找配置行，找不到时返回null
    /// </summary>
    private static T FindContent<T>(System.Collections.Generic.Dictionary<int, T> dic, int id) where T : BaseContent
    {
        T content;
        // On a miss TryGetValue leaves content as default(T), which is null for these row classes,
        // and the error names the table type and the id.
        if (!dic.TryGetValue(id, out content))
        {
            Debug.LogError(typeof(T).Name + "配置表中没有ID：" + id);
        }
        return content;
    }
    #endregion

}
