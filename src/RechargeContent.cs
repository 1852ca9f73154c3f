using System.Collections.Generic;

/// <summary>
/// What a shop product gives: goods type and property (InPurchaseManager.GOODSTYPE /
/// GOODSPROPERTY) and the amount. Read from the Recharge table, columns 0 and 5 to 7.
/// </summary>
public class RechargeContent : BaseContent
{
    public int GoodsType;
    public int GoodsProperty;
    public int GoodsCount;

    public override void FormatTxtData(List<string> rowData)
    {
        Id = int.Parse(rowData[0]);
        GoodsType = int.Parse(rowData[5]);
        GoodsProperty = int.Parse(rowData[6]);
        GoodsCount = int.Parse(rowData[7]);
    }
}
