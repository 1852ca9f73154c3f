using System.Collections.Generic;

/// <summary>
/// A chase-camera setting, chosen by VehicleContent.CameraConfigId: how far behind and how high
/// above the car the camera sits, and the height above the car it looks at (metres).
/// </summary>
public class CameraViewConfigContent : BaseContent
{
    public float Distance;
    public float Height;
    public float ViewHeight;

    public override void FormatTxtData(List<string> rowData)
    {
        Id = int.Parse(rowData[0]);
        Distance = ContentTools.FormatStringToFloat(rowData[1]);
        Height = ContentTools.FormatStringToFloat(rowData[2]);
        ViewHeight = ContentTools.FormatStringToFloat(rowData[3]);
    }
}
