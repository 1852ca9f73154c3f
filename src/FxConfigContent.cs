/*
 * Parses one config row: column 0 is the id, 2 the prefab path, 3 the loop flag (any text but "0"
 * is true) and 4 the pool cap; column 1 is unread.
 */
using System.Collections.Generic;

public class FxConfigContent : BaseContent
{
    public string Path;
    public bool IsLoop;
    public int MaxCount;

    public FxConfigContent() : base()
    {
    }

    public override void FormatTxtData(List<string> rowData)
    {
        this.Id = int.Parse(rowData[0]);
        Path = rowData[2];
        IsLoop = rowData[3] != "0";
        MaxCount = int.Parse(rowData[4]);
    }
}
