/*
 * Plays a chain of story lines in a dialog box. PaddingPlot stores a PlotContent and an optional
 * end callback, copies its description, prefix and name into cache fields, then either shows the
 * panel or, if it is already visible, plays the change clip. The texts reach the widgets only
 * through ShowCachePlotTxt, called from AfterShow and from the event halfway through the change
 * clip. Each next click follows NextPlotId through UtilsTools.FindPlotContent until HaveNextPlot
 * is false, then plays the out clip and invokes the callback.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 剧情面板
/// </summary>
public class PlotDialog : BaseDialog<PlotDialog>
{
    public delegate void OnPlotEndHandle();

    /// <summary>
    /// Seconds the next button stays disabled after each text swap.
    /// </summary>
    private const float DELAY_ALLOW_CLICK = 2f;

    /// <summary>
    /// Set only by PaddingPlot; PaddingNextPlot keeps it, so the callback given for the first line
    /// fires at the end of the whole chain.
    /// </summary>
    private OnPlotEndHandle _onPlotEndHandle;

    private const string ANIM_NAME_IN = "UI_Plot_In";
    private const string ANIM_NAME_OUT = "UI_Plot_Out";

    private const string ANIM_NAME_POLT_CHANGE = "UI_Plot_Change";

    private Text _txtPrefix;

    private Text _txtName;

    private Text _txtContent;

    private GameObject _nextTips;

    private Animation _anim;

    private PlotContent _curContent;

    private Button _btnNext;

    /// <summary>
    /// 缓存的剧情描述
    /// </summary>
    private string _cachePlotDes;
    /// <summary>
    /// 缓存的开始文本
    /// </summary>
    private string _cachePrefix;
    /// <summary>
    /// 缓存的名称
    /// </summary>
    private string _cacheName;

    public override void Init()
    {
        base.Init();
        _txtPrefix = PanelTran.Find("DialogBox/TxtPrefix").GetComponent<Text>();
        _txtName = PanelTran.Find("DialogBox/TxtPrefix/TxtName").GetComponent<Text>();
        _txtContent = PanelTran.Find("DialogBox/TxtContent").GetComponent<Text>();
        _anim = PanelTran.GetComponent<Animation>();
        _btnNext = PanelTran.Find("BtnNext").GetComponent<Button>();
        _nextTips = PanelTran.Find("DialogBox/ImgNext").gameObject;

        _btnNext.onClick.AddListener(() =>
        {
            OnBtnClick(_btnNext);
        });

        var animLoader = AnimationEventLoader.BuildBind(_anim);

        animLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1f, Hide);
        // Hide fires at time 1 of the out clip, and the cached texts are written at time 0.5 of
        // the change clip, so the swap happens mid-transition.
        animLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_POLT_CHANGE), 0.5f, ShowCachePlotTxt);
        
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        _anim.Play(ANIM_NAME_IN);
    }

    public override void CanvasHideLogic()
    {
        if(_anim != null)
        {
            _anim.Stop();
        }

        base.CanvasHideLogic();
    }

    public override void AfterShow()
    {
        base.AfterShow();
        _nextTips.SetActive(true);
        // On first display the cache is written straight to the widgets without the change clip.
        ShowCachePlotTxt();
    }

    public override void AfterHide()
    {
        base.AfterHide();
        _nextTips.SetActive(false);
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if(btn == _btnNext)
        {
            if(_curContent.HaveNextPlot)
            {
                // Steps to the next linked line; the texts change only once the change clip event
                // fires.
                PlotContent nextContent = UtilsTools.FindPlotContent(_curContent.NextPlotId);
                PaddingNextPlot(nextContent);
            }
            else
            {
                HideByAnim();
                // The callback runs as soon as the out clip starts, before Hide is reached through
                // the clip event.
                if(_onPlotEndHandle!=null)
                {
                    _onPlotEndHandle.Invoke();
                }
            }
        }
    }

    private void HideByAnim()
    {
        if(IsVisble)
        {
            _anim.Play(ANIM_NAME_OUT);
        }
    }

    /// <summary>
    /// 填充剧情
    /// </summary>
    /// <param name="content"></param>
    public void PaddingPlot(PlotContent content,OnPlotEndHandle onPlotEndHandle = null)
    {
        _curContent = content;
        _onPlotEndHandle = onPlotEndHandle;
        _cachePlotDes= _curContent.PlotDes;
        _cachePrefix = _curContent.Prefix;
        _cacheName = _curContent.Name;

        if (_isVisible)
        {
            // When already visible, the old texts stay until the change clip event calls
            // ShowCachePlotTxt.
            _anim.Play(ANIM_NAME_POLT_CHANGE);
        }
        else//否则直接显示
        {
            Show();
        }
    }

    /// <summary>
    /// 填充下一段剧情
    /// </summary>
    /// <param name="content"></param>
    private void PaddingNextPlot(PlotContent content)
    {
        _curContent = content;
        _cachePlotDes = _curContent.PlotDes;
        _cachePrefix = _curContent.Prefix;
        _cacheName = _curContent.Name;
        if(_isVisible)
        {
            _anim.Play(ANIM_NAME_POLT_CHANGE);
        }
        else
        {
            Show();
        }
    }

    
    private void ShowCachePlotTxt()
    {
        // The button is locked on every swap and unlocked by a delayed call after
        // DELAY_ALLOW_CLICK seconds, which blocks fast clicks from skipping lines.
        _btnNext.interactable = false;
        _txtContent.text = _cachePlotDes;
        _txtPrefix.text = _cachePrefix;
        _txtName.text = _cacheName;
        TimerManager.Instance.AddDelayInvoke(DELAY_ALLOW_CLICK, () =>
        {
            _btnNext.interactable = true;
        });
    }
}
