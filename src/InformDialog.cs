using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short message over everything (rewards, refusals); it hides itself after a few seconds.
/// </summary>
public class InformDialog : BaseDialog<InformDialog>
{
    /// <summary>
    /// 显示时长（秒）
    /// </summary>
    private const float SHOW_TIME = 2f;

    private static Color GoodColor = Color.green;
    private static Color NormalColor = Color.white;

    private Text _txtInform;
    private float _remainTime;

    public override void Init()
    {
        base.Init();
        _txtInform = PanelTran.Find("TxtInform").GetComponent<Text>();
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        // A message never takes the clicks meant for the panels beneath it.
        _canvasGroup.blocksRaycasts = false;
    }

    public override void AfterShow()
    {
        base.AfterShow();
        TimerManager.Instance.UpdateDelegateEvent += Update;
    }

    public override void AfterHide()
    {
        base.AfterHide();
        TimerManager.Instance.UpdateDelegateEvent -= Update;
    }

    public override void Update()
    {
        base.Update();
        _remainTime -= Time.deltaTime;
        if (_remainTime <= 0)
        {
            Hide();
        }
    }

    /// <summary>
    /// A new message replaces the one shown and restarts the time.
    /// </summary>
    /// <param name="good">好消息（奖励）用另一种颜色</param>
    public void ShowInformOnly(string text, bool good = false)
    {
        Show(true);
        _txtInform.text = text;
        _txtInform.color = good ? GoodColor : NormalColor;
        _remainTime = SHOW_TIME;
    }
}
