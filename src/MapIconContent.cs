using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// How a kind of map icon shows in the map legend: sprite, size, offset and name (language id).
/// </summary>
public class MapIconContent : BaseContent
{
    public MapIconType MapIconType;
    public string IconPath;
    public int NameId;
    public float Width;
    public float Height;
    public Vector3 LocalPosition;

    public override void FormatTxtData(List<string> rowData)
    {
        Id = int.Parse(rowData[0]);
        MapIconType = (MapIconType)int.Parse(rowData[1]);
        IconPath = rowData[2];
        NameId = int.Parse(rowData[3]);
        Width = ContentTools.FormatStringToFloat(rowData[4]);
        Height = ContentTools.FormatStringToFloat(rowData[5]);
        LocalPosition = ContentTools.FormatStringToVector3(rowData[6]);
    }
}
