/*
 * Checks the game's tables and saved state through its singletons. Each ContentManager table is
 * compared cell by cell with its tab-separated config file under a German culture. The money
 * balance must come back after a second start, and UI list items must be pooled per type. A dialog
 * shown again must return on top exactly once, and a delayed call must fire once after its delay.
 * Each test runs its body through Isolated.Run and calls Isolated.StartGame before it touches any
 * manager.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class DataAndProfileTests
{
    /// <summary>
    /// Every table row lands in the fields its header names: a column read by the wrong index
    /// puts another column's value there. The tables are read alike on a phone whose decimal
    /// separator is a comma.
    /// </summary>
    [Fact]
    public void EveryTableColumnIsReadIntoTheFieldOfItsName()
    {
        Isolated.Run(() =>
        {
            // de-DE writes decimals with a comma and is set before the game starts, so any table
            // number parsed with the current culture instead of the invariant one fails the
            // comparisons below.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Isolated.StartGame();
            int checkedCells = 0;
            foreach (FieldInfo dicField in typeof(ContentManager).GetFields().Where(f => f.Name.StartsWith("Dic")))
            {
                Type rowType = dicField.FieldType.GetGenericArguments()[1];
                // Two row types read tables of other names; every other type drops "Content" from
                // its name, so a type XContent reads X.txt.
                string table = rowType == typeof(AlneNorProduct) ? "Recharge" : rowType == typeof(CheckInDataList) ? "CheckIn" : rowType.Name.Replace("Content", "");
                string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources/Config", table + ".txt")).Where(l => l.Trim().Length > 0).ToArray();
                string[] header = lines[0].Split('\t');
                IDictionary rows = (IDictionary)dicField.GetValue(ContentManager.Instance);
                foreach (string line in lines.Skip(1))
                {
                    string[] cells = line.Split('\t');
                    // The first cell is the row id, the key into the field's dictionary.
                    object row = rows[int.Parse(cells[0])];
                    for (int i = 0; i < header.Length; i++)
                    {
                        FieldInfo field = rowType.GetField(header[i]);
                        if (field == null) continue;
                        object value = field.GetValue(row);
                        string expected = cells[i];
                        // Booleans become 1 or 0 and enums their int value, and a cell written
                        // true or false is turned into 1 or 0, so either spelling in the file
                        // matches.
                        string actual = value is bool b ? (b ? "1" : "0") : value is Enum ? ((int)value).ToString() : Convert.ToString(value, CultureInfo.InvariantCulture);
                        if (value is bool && (expected == "true" || expected == "false")) expected = expected == "true" ? "1" : "0";
                        // Floats are compared as numbers, so a cell 0.50 matches a field holding
                        // 0.5.
                        if (value is float f) Assert.Equal(float.Parse(expected, CultureInfo.InvariantCulture), f);
                        else if (value is int || value is bool || value is string || value is Enum) Assert.True(expected == actual, table + " " + cells[0] + " " + header[i] + ": " + actual + " <> " + expected);
                        else continue;
                        checkedCells++;
                    }
                }
            }
            // More than 300 compared cells shows the loop really found tables and fields, not
            // merely that nothing failed.
            Assert.True(checkedCells > 300);
        });
    }

    [Fact]
    public void MoneyIsKeptAcrossARestart()
    {
        Isolated.Run(() =>
        {
            Isolated.StartGame();
            SaveDataManager.Instance.AddMoney(250);
            SaveDataManager.Instance.CutMoney(50);
        }, () =>
        {
            Isolated.StartGame();
            Assert.Equal(200, SaveDataManager.Instance.Money);
        });
    }

    [Fact]
    public void ARecycledListItemIsReusedForTheNextOfItsType()
    {
        Isolated.Run(() =>
        {
            Isolated.StartGame();
            GameObject first = UIManager.Instance.CreateCom(UIComType.TaskAimItem);
            UIManager.Instance.RecycleCom(UIComType.TaskAimItem, first);
            // Recycling hides the item; a different type does not take it, the same type gets it
            // back, and the next of that type is a new one because the pool is then empty.
            Assert.False(first.activeSelf);
            Assert.NotSame(first, UIManager.Instance.CreateCom(UIComType.RechargeItem));
            Assert.Same(first, UIManager.Instance.CreateCom(UIComType.TaskAimItem));
            Assert.NotSame(first, UIManager.Instance.CreateCom(UIComType.TaskAimItem));
        });
    }

    [Fact]
    public void ADialogShownAgainComesBackOnTopOnce()
    {
        Isolated.Run(() =>
        {
            GameHost host = Isolated.StartGame();
            MakeSureDialog.Instance.Show(true);
            WarnDialog.Instance.Show(true);
            Assert.Equal(UIManager.Instance.MaxSiblingIndex, WarnDialog.Instance.SiblingIndex);
            MakeSureDialog.Instance.Show(true);
            Assert.Equal(UIManager.Instance.MaxSiblingIndex, MakeSureDialog.Instance.SiblingIndex);
            // Showing the dialog again moves the existing panel instead of adding a second one.
            Assert.Equal(1, MakeSureDialog.Instance.PanelTran.parent.Cast<Transform>().Count(t => t.name == "MakeSurePanel"));
            Assert.StartsWith("[MakeSurePanel]", host.Screen());
        });
    }

    [Fact]
    public void ADelayedCallFiresOnceWhenItsTimeHasPassed()
    {
        Isolated.Run(() =>
        {
            Isolated.StartGame();
            int calls = 0;
            TimerManager.Instance.AddDelayInvoke(1f, () => calls++);
            // At 1/30 second a frame and timeScale 1, 29 frames come to just under one second; two
            // more make 31, past the second whichever way the float sum of 30 lands.
            for (int i = 0; i < 29; i++) Engine.Frame();
            Assert.Equal(0, calls);
            for (int i = 0; i < 2; i++) Engine.Frame();
            Assert.Equal(1, calls);
            // Sixty more frames must not fire the call a second time.
            for (int i = 0; i < 60; i++) Engine.Frame();
            Assert.Equal(1, calls);
        });
    }
}
