using System.Collections.Generic;

/// <summary>
/// One endless pick-patient job row: what a delivered patient is worth, the score range in which
/// the job can be drawn, and the rings of PatientPos rows its patient is placed in.
/// </summary>
public class JobEndlessPickPatientContent : BaseContent
{
    public int FinishScore;
    public int TimeAward;
    /// <summary>
    /// Durability given back, as a fraction of the total (0..1).
    /// </summary>
    public float RewardDurablePercent;
    public int ApplyScoreRangeMin;
    public int ApplyScoreRangeMax;
    public List<int> PatientPosAnnulusRangeList = new List<int>();
    public int MedicalMiniGameId;

    public override void FormatTxtData(List<string> rowData)
    {
        Id = int.Parse(rowData[0]);
        FinishScore = int.Parse(rowData[1]);
        TimeAward = int.Parse(rowData[2]);
        RewardDurablePercent = ContentTools.FormatStringToFloat(rowData[3]);
        ApplyScoreRangeMin = int.Parse(rowData[4]);
        ApplyScoreRangeMax = int.Parse(rowData[5]);
        PatientPosAnnulusRangeList = ContentTools.FormatStringToIntList(rowData[6]);
        MedicalMiniGameId = int.Parse(rowData[7]);
    }
}
