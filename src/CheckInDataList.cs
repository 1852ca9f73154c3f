using System.Collections.Generic;

/// <summary>
/// One day of the 21-day check-in calendar: its day in the week (num, 1 to 7), its label, and its
/// reward: Type 1 pays Count coins, Type 2 gives a vehicle (shown with IconPath).
/// </summary>
public class CheckInDataList : BaseContent
{
    public int num;
    public string TheNumDay;
    public int Type;
    public int Count;
    public string IconPath;

    public override void FormatTxtData(List<string> rowData)
    {
        Id = int.Parse(rowData[0]);
        num = int.Parse(rowData[1]);
        TheNumDay = rowData[2];
        Type = int.Parse(rowData[3]);
        Count = int.Parse(rowData[4]);
        IconPath = rowData[5];
    }
}
