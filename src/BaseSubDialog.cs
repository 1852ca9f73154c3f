using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A part of a dialog bound to one child object of the dialog's panel (a tab, a guide step). It is
/// shown and hidden by activating that object, with the same AfterShow/AfterHide/RecycleCom steps
/// as BaseDialog. Binding runs Init once and leaves the part hidden, so its first Show runs AfterShow.
/// </summary>
public class BaseSubDialog
{
    /// <summary>
    /// 子面板游戏物体
    /// </summary>
    protected GameObject _panelGo;
    /// <summary>
    /// 子面板transform
    /// </summary>
    protected Transform _panelTran;
    /// <summary>
    /// 子面板可见性
    /// </summary>
    protected bool _isVisible;

    public delegate void DialogShowOrHideEventHandle(bool isVisble);

    /// <summary>
    /// 子面板显示状态发生变化时会收到的通知
    /// </summary>
    public event DialogShowOrHideEventHandle OnShowOrHideEvent;

    public Transform PanelTran
    {
        get { return _panelTran; }
    }

    public bool IsVisble
    {
        get { return _isVisible; }
    }

    /// <summary>
    /// 绑定子面板物体
    /// </summary>
    public virtual void BindSubDialog(GameObject panelGo)
    {
        _panelGo = panelGo;
        _panelTran = panelGo.transform;
        _panelGo.SetActive(false);
        _isVisible = false;
        Init();
    }

    public virtual void Init()
    {
    }

    public virtual void Show()
    {
        if (_isVisible)
        {
            return;
        }
        _panelGo.SetActive(true);
        AfterShow();
        _isVisible = true;
        InvokeOnShowOrHideEvent();
    }

    /// <summary>
    /// 带动画显示；子面板有进场动画时重写
    /// </summary>
    public virtual void ShowByAnim()
    {
        Show();
    }

    public virtual void Hide()
    {
        if (!_isVisible)
        {
            return;
        }
        _panelGo.SetActive(false);
        AfterHide();
        RecycleCom();
        _isVisible = false;
        InvokeOnShowOrHideEvent();
    }

    public virtual void AfterShow()
    {
    }

    public virtual void AfterHide()
    {
    }

    /// <summary>
    /// 回收组件
    /// </summary>
    public virtual void RecycleCom()
    {
    }

    /// <summary>
    /// 按钮统一处理
    /// </summary>
    protected virtual void OnBtnClick(Button btn)
    {
    }

    public void SubscibeOnShowOrHideEvent(DialogShowOrHideEventHandle handle)
    {
        OnShowOrHideEvent += handle;
    }

    public void UnsubscribeOnShowOrHideEvent(DialogShowOrHideEventHandle handle)
    {
        OnShowOrHideEvent -= handle;
    }

    protected void InvokeOnShowOrHideEvent()
    {
        if (OnShowOrHideEvent != null)
        {
            OnShowOrHideEvent(_isVisible);
        }
    }
}
