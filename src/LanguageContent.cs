/*
 * Holds one localized string row: column 0 is parsed as the integer key and the column at index
 * becomes the text, with each literal backslash-n turned into a real newline.
 */
using System.Collections.Generic;
using System;

public class LanguageContent {
    public int Key;
    public string Value;

    public LanguageContent(List<string> rowData, int index)
    {
        FormatLanguageData(rowData, index);
    }

    public void FormatLanguageData(List<string> rowData, int index)
    {
        // int.Parse throws if column 0 is not a number.
        Key = int.Parse(rowData[0]);
        // 需要替换换行符
        Value = rowData[index].Replace("\\n","\n");
    }
}
