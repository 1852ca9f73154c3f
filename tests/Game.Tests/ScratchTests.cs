using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class ScratchTests
{
    [Fact]
    public void Scratch()
    {
        Isolated.Run(() =>
        {
            GameHost host = Isolated.StartGame();
            string s = "";
            foreach (string c in System.IO.File.ReadAllText("/tmp/G").Trim().Split('|')) s = host.Run(c);
            s += "\nplot visible " + PlotDialog.Instance.IsVisble + " step1 " + GuideDialog.Instance.PanelTran.Find("GuideOpenEnterTask/Step1").gameObject.activeInHierarchy;
            s += "\nanim " + PlotDialog.Instance.PanelTran.GetComponent<Animation>().isPlaying;
            s += "\nerrors " + string.Join("\n", Engine.Errors);
            throw new Exception(s);
        });
    }
}
