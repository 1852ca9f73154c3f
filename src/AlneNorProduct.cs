using System.Collections.Generic;

/// <summary>
/// How a shop product shows in the shop and which store product it buys (by Id). Read from the
/// Recharge table, columns 0 to 4; prices are shown as written.
/// </summary>
public class AlneNorProduct : BaseContent
{
    public string Name;
    public string Des;
    public string Price;
    public string OldPrice;

    public override void FormatTxtData(List<string> rowData)
    {
        Id = int.Parse(rowData[0]);
        Name = rowData[1];
        Des = rowData[2];
        Price = rowData[3];
        OldPrice = rowData[4];
    }
}
