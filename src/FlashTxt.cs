using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes a text blink between its normal and flash colour while open. Update has to be driven by
/// the owner (usually through TimerManager.UpdateDelegateEvent).
/// </summary>
public class FlashTxt
{
    private Text _txt;
    private Color _normalColor;
    private Color _flashColor;
    /// <summary>
    /// 每种颜色持续的秒数
    /// </summary>
    private float _interval;
    private float _time;
    private bool _isFlash;

    public FlashTxt(Text txt, Color normalColor, Color flashColor, float interval)
    {
        _txt = txt;
        _normalColor = normalColor;
        _flashColor = flashColor;
        _interval = interval;
    }

    /// <summary>
    /// Callers open it every frame while the condition lasts, so an open flash keeps its rhythm.
    /// </summary>
    public void OpenFlash()
    {
        _isFlash = true;
    }

    public void CloseFlash()
    {
        _isFlash = false;
        _time = 0;
        _txt.color = _normalColor;
    }

    public void Update()
    {
        if (!_isFlash)
        {
            return;
        }
        _time += Time.deltaTime;
        // Flash colour in the first interval, normal colour in the second.
        _txt.color = _time % (_interval * 2) < _interval ? _flashColor : _normalColor;
    }
}
