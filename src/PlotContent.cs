/*
 * Turns one plot table row into a line of dialogue. It keeps three language ids and looks each one
 * up through LanguageManager on every read, so a language change shows on the next read.
 */
using System.Collections.Generic;

/// <summary>
/// One line of story dialogue; the texts are language ids, read in the current language.
/// </summary>
public class PlotContent : BaseContent
{
    private int _prefixId;
    private int _nameId;
    private int _plotDesId;
    public bool HaveNextPlot;
    public int NextPlotId;

    public string Prefix { get { return LanguageManager.Instance.GetValue(_prefixId); } }
    public string Name { get { return LanguageManager.Instance.GetValue(_nameId); } }
    public string PlotDes { get { return LanguageManager.Instance.GetValue(_plotDesId); } }

    /// <summary>
    /// Columns 0 to 5 are read in order, and int.Parse throws on an empty or non-numeric id cell.
    /// NextPlotId is parsed even when HaveNextPlot is false.
    /// </summary>
    public override void FormatTxtData(List<string> rowData)
    {
        Id = int.Parse(rowData[0]);
        _prefixId = int.Parse(rowData[1]);
        _nameId = int.Parse(rowData[2]);
        _plotDesId = int.Parse(rowData[3]);
        HaveNextPlot = ContentTools.FormatStringToBool(rowData[4]);
        NextPlotId = int.Parse(rowData[5]);
    }
}
