using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pick-patient job row: where the car starts, where the patient waits and where the patient
/// is delivered, with the aim texts (language ids) and the treatment mini game.
/// </summary>
public class JobPickPatientContent : BaseContent
{
    public string JobPrefabPath;
    public bool StartPosIsVisble;
    public Vector3 StartPos;
    public Vector3 StartRotation;
    public Vector3 PatientPos;
    public Vector3 CompletePos;
    public bool CompeletePosIsVisble;
    public int GetPatientTipsId;
    public int BackCompeletePosTipsId;
    public int MedicalMiniGameId;

    public override void FormatTxtData(List<string> rowData)
    {
        Id = int.Parse(rowData[0]);
        JobPrefabPath = rowData[1];
        StartPosIsVisble = ContentTools.FormatStringToBool(rowData[2]);
        StartPos = ContentTools.FormatStringToVector3(rowData[3]);
        StartRotation = ContentTools.FormatStringToVector3(rowData[4]);
        PatientPos = ContentTools.FormatStringToVector3(rowData[5]);
        CompletePos = ContentTools.FormatStringToVector3(rowData[6]);
        CompeletePosIsVisble = ContentTools.FormatStringToBool(rowData[7]);
        GetPatientTipsId = int.Parse(rowData[8]);
        BackCompeletePosTipsId = int.Parse(rowData[9]);
        MedicalMiniGameId = int.Parse(rowData[10]);
    }
}
