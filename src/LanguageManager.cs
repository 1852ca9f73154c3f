using System.Collections.Generic;
using UnityEngine;

public enum LanguageType
{
    Chinese,
    English,
}

/// <summary>
/// The game's texts in the current language, read from the Language table (column 0 the text id,
/// then one column a language in LanguageType order). The language is kept in PlayerPrefs.
/// </summary>
public class LanguageManager : BaseSinglton<LanguageManager>
{
    private const string LANGUAGE_TYPE_KEY = "LanguageType";

    private Dictionary<int, string> _dicLanguage = new Dictionary<int, string>();

    public LanguageType CurLanguageType { get; private set; }

    public override void Init()
    {
        base.Init();
        CurLanguageType = (LanguageType)PlayerPrefs.GetInt(LANGUAGE_TYPE_KEY, (int)LanguageType.English);
        LoadLanguage();
    }

    public LanguageType GetCurLanguage()
    {
        return CurLanguageType;
    }

    /// <summary>
    /// Switches and saves the language; texts already shown keep the old language until set again.
    /// </summary>
    public void ChangeLanguageType(LanguageType languageType)
    {
        CurLanguageType = languageType;
        PlayerPrefs.SetInt(LANGUAGE_TYPE_KEY, (int)languageType);
        LoadLanguage();
    }

    /// <summary>
    /// First launch: Chinese on a Chinese system, English otherwise.
    /// </summary>
    public void LanugageDependentSystem()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                ChangeLanguageType(LanguageType.Chinese);
                break;
            default:
                ChangeLanguageType(LanguageType.English);
                break;
        }
    }

    public string GetValue(int id)
    {
        string value;
        if (!_dicLanguage.TryGetValue(id, out value))
        {
            Debug.LogError("语言表中没有ID：" + id);
            return string.Empty;
        }
        return value;
    }

    public string GetValueToFormat(int id, params string[] args)
    {
        return string.Format(GetValue(id), args);
    }

    private void LoadLanguage()
    {
        _dicLanguage.Clear();
        foreach (List<string> rowData in ContentTools.LoadTable("Language"))
        {
            LanguageContent content = new LanguageContent(rowData, (int)CurLanguageType + 1);
            _dicLanguage[content.Key] = content.Value;
        }
    }
}
