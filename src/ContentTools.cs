using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Reads the config tables and their cells. A table is Resources/Config/&lt;name&gt;.txt,
/// tab-separated, one header line, one row a line; list and vector cells separate their items
/// with '|' (a vector is "x|y|z").
/// </summary>
public static class ContentTools
{
    private const char LIST_SEPARATOR = '|';

    /// <summary>
    /// The rows of a table, each a list of its cells; the header line and empty lines are skipped.
    /// </summary>
    public static List<List<string>> LoadTable(string tableName)
    {
        List<List<string>> rows = new List<List<string>>();
        string[] lines = Resources.Load<TextAsset>("Config/" + tableName).text.Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            if (line.Length > 0)
            {
                rows.Add(new List<string>(line.Split('\t')));
            }
        }
        return rows;
    }

    public static float FormatStringToFloat(string str)
    {
        return float.Parse(str, CultureInfo.InvariantCulture);
    }

    public static bool FormatStringToBool(string str)
    {
        return str == "1";
    }

    /// <summary>
    /// "1.5|2|3" gives 1.5, 2, 3; an empty cell gives an empty list.
    /// </summary>
    public static List<float> FormatStringToFloatList(string str)
    {
        List<float> list = new List<float>();
        foreach (string item in str.Split(LIST_SEPARATOR, StringSplitOptions.RemoveEmptyEntries))
        {
            list.Add(FormatStringToFloat(item));
        }
        return list;
    }

    public static List<int> FormatStringToIntList(string str)
    {
        List<int> list = new List<int>();
        foreach (string item in str.Split(LIST_SEPARATOR, StringSplitOptions.RemoveEmptyEntries))
        {
            list.Add(int.Parse(item, CultureInfo.InvariantCulture));
        }
        return list;
    }

    /// <summary>
    /// "x|y|z", the format PickPatientJobCreateConfig exports.
    /// </summary>
    public static Vector3 FormatStringToVector3(string str)
    {
        List<float> list = FormatStringToFloatList(str);
        return new Vector3(list[0], list[1], list[2]);
    }
}
