using System.Collections.Generic;

/// <summary>
/// Base of every config-table row: the row's Id plus the fields its FormatTxtData reads from the
/// row's cells, by column index.
/// </summary>
public abstract class BaseContent
{
    public int Id;

    public BaseContent()
    {
    }

    public abstract void FormatTxtData(List<string> rowData);
}
