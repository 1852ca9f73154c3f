using System.Collections.Generic;

/// <summary>
/// One treatment mini game setting: treatment seconds, the delay range between rounds, the
/// pointer's turning speed (degrees a second) and the spots of a round (count, width in degrees).
/// </summary>
public class MedicalMiniGameConfigContent : BaseContent
{
    public float ThreatmentTime;
    public float DelayMin;
    public float DelayMax;
    public float PointerRotaSpeed;
    public int SpotMaxCount;
    public int MinSpotAngle;
    public int MaxSpotAngle;

    public override void FormatTxtData(List<string> rowData)
    {
        Id = int.Parse(rowData[0]);
        ThreatmentTime = ContentTools.FormatStringToFloat(rowData[1]);
        DelayMin = ContentTools.FormatStringToFloat(rowData[2]);
        DelayMax = ContentTools.FormatStringToFloat(rowData[3]);
        PointerRotaSpeed = ContentTools.FormatStringToFloat(rowData[4]);
        SpotMaxCount = int.Parse(rowData[5]);
        MinSpotAngle = int.Parse(rowData[6]);
        MaxSpotAngle = int.Parse(rowData[7]);
    }
}
