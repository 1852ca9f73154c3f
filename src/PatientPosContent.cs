using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A place where an endless job's patient can wait, in the ring AnnulusRange around the hospital.
/// </summary>
public class PatientPosContent : BaseContent
{
    public int AnnulusRange;
    public Vector3 Pos;

    public override void FormatTxtData(List<string> rowData)
    {
        Id = int.Parse(rowData[0]);
        AnnulusRange = int.Parse(rowData[1]);
        Pos = ContentTools.FormatStringToVector3(rowData[2]);
    }
}
