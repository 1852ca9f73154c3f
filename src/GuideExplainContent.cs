using System.Collections.Generic;

/// <summary>
/// One page of a guide explanation: its text (a language id, read in the current language), its
/// picture and the page that follows.
/// </summary>
public class GuideExplainContent : BaseContent
{
    private int _explainTxtId;
    public string ImagePath;
    public bool HaveNext;
    public int NextGuideExplainId;

    public string ExplainTxt { get { return LanguageManager.Instance.GetValue(_explainTxtId); } }

    public override void FormatTxtData(List<string> rowData)
    {
        Id = int.Parse(rowData[0]);
        _explainTxtId = int.Parse(rowData[1]);
        ImagePath = rowData[2];
        HaveNext = ContentTools.FormatStringToBool(rowData[3]);
        NextGuideExplainId = int.Parse(rowData[4]);
    }
}
