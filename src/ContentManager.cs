/*
 * Builds one Id-keyed dictionary per config table when the singleton initializes, turning each
 * table row into its typed content object. Init calls LoadContents once per table; LoadContents
 * reads the rows through ContentTools.LoadTable, lets each content type parse its own cells, and
 * keys the result by the Id that parsing sets. Other code reads the public dictionaries directly
 * or copies one into a list with DataToList.
 */
using System.Collections.Generic;

/// <summary>
/// Every config table, read from Resources/Config when the manager is first used, each keyed by
/// row Id.
/// </summary>
public class ContentManager : BaseSinglton<ContentManager>
{
    public Dictionary<int, VehicleContent> DicVehicleContents;
    public Dictionary<int, CameraViewConfigContent> DicCameraViewConfigContents;
    public Dictionary<int, FxConfigContent> DicFxConfigContents;
    public Dictionary<int, MapIconContent> DicMapIconContents;
    public Dictionary<int, TaskContent> DicTaskContents;
    public Dictionary<int, MissionContent> DicMissionContents;
    public Dictionary<int, JobPickPatientContent> DicJobPickPatientContents;
    public Dictionary<int, JobEndlessPickPatientContent> DicJobEndlessPickPatientContents;
    public Dictionary<int, PatientPosContent> DicPatientPosContents;
    public Dictionary<int, MedicalMiniGameConfigContent> DicMedicalMiniGameConfigContents;
    public Dictionary<int, PlotContent> DicPlotContents;
    public Dictionary<int, GuideExplainContent> DicGuideExplainContents;
    public Dictionary<int, RechargeContent> DicRechargeContents;
    /// <summary>
    /// The shop's products, read from the same table as DicRechargeContents.
    /// </summary>
    public Dictionary<int, AlneNorProduct> DicQiXunRechargeContents;
    public Dictionary<int, CheckInDataList> DicCheckInContents;

    public override void Init()
    {
        base.Init();
        DicVehicleContents = LoadContents<VehicleContent>("Vehicle");
        DicCameraViewConfigContents = LoadContents<CameraViewConfigContent>("CameraViewConfig");
        DicFxConfigContents = LoadContents<FxConfigContent>("FxConfig");
        DicMapIconContents = LoadContents<MapIconContent>("MapIcon");
        DicTaskContents = LoadContents<TaskContent>("Task");
        DicMissionContents = LoadContents<MissionContent>("Mission");
        DicJobPickPatientContents = LoadContents<JobPickPatientContent>("JobPickPatient");
        DicJobEndlessPickPatientContents = LoadContents<JobEndlessPickPatientContent>("JobEndlessPickPatient");
        DicPatientPosContents = LoadContents<PatientPosContent>("PatientPos");
        DicMedicalMiniGameConfigContents = LoadContents<MedicalMiniGameConfigContent>("MedicalMiniGameConfig");
        DicPlotContents = LoadContents<PlotContent>("Plot");
        DicGuideExplainContents = LoadContents<GuideExplainContent>("GuideExplain");
        DicRechargeContents = LoadContents<RechargeContent>("Recharge");
        // The Recharge table is read and parsed a second time here, so each of its rows yields two
        // separate objects, one in each dictionary.
        DicQiXunRechargeContents = LoadContents<AlneNorProduct>("Recharge");
        DicCheckInContents = LoadContents<CheckInDataList>("CheckIn");
    }

    /// <summary>
    /// The rows in table order.
    /// </summary>
    public List<T> DataToList<T>(Dictionary<int, T> dic)
    {
        // Returns a new list, so callers may sort or edit it without changing the dictionary.
        return new List<T>(dic.Values);
    }

    /// <summary>
    /// T needs a parameterless constructor because each row gets a fresh instance before
    /// FormatTxtData fills it.
    /// </summary>
    private Dictionary<int, T> LoadContents<T>(string tableName) where T : BaseContent, new()
    {
        Dictionary<int, T> dic = new Dictionary<int, T>();
        foreach (List<string> rowData in ContentTools.LoadTable(tableName))
        {
            T content = new T();
            content.FormatTxtData(rowData);
            // Id is only known after FormatTxtData has run; a second row with the same Id makes
            // Dictionary.Add throw, which stops the whole Init.
            dic.Add(content.Id, content);
        }
        return dic;
    }
}
