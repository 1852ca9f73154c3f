/*
 * Generic base for UI panels that are created lazily and shown or hidden through a CanvasGroup.
 * Each dialog class gets one shared object from Instance; CreateDialog must store its type before
 * the first Show. The first Show asks UIManager.CreateDialog for the panel object, caches its
 * Transform and CanvasGroup, and runs Init. After that, Show and Hide only switch alpha and
 * raycast blocking, then call their hooks, update the flag and raise OnShowOrHideEvent. Hide never
 * deactivates or destroys the panel, so a later Show reuses it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// T needs a parameterless constructor for Instance. The statics _Instance and lylock exist once
/// per closed type, so each dialog class has its own singleton.
/// </summary>
public class BaseDialog<T> : IBaseDialog where T : new()
{
    /// <summary>
    /// 顶级对象
    /// </summary>
    protected static T _Instance;
    /// <summary>
    /// 面板游戏物体
    /// </summary>
    protected GameObject _panelGo;
    /// <summary>
    /// 面板的transform
    /// </summary>
    protected Transform _panelTran;
    /// <summary>
    /// 面板类型
    /// </summary>
    protected UIDialogType _dialogType;
    /// <summary>
    /// 面板可见性
    /// </summary>
    public bool _isVisible;
    /// <summary>
    /// 表示面板和面板内组件的画布组件
    /// </summary>
    protected CanvasGroup _canvasGroup;

    /// <summary>
    /// 委托类型
    /// </summary>
    /// <param name="isVisble"></param>
    public delegate void DialogShowOrHideEventHandle(bool isVisble);

    /// <summary>
    /// 当面板显示状态发生变化时会收到的通知
    /// </summary>
    public event DialogShowOrHideEventHandle OnShowOrHideEvent;
    /// <summary>
    /// 面板游戏物体
    /// </summary>
    public GameObject PanelGo
    {
        get { return _panelGo; }
    }
    /// <summary>
    /// 面板transform
    /// </summary>
    public Transform PanelTran
    {
        get { return _panelTran; }
    }
    /// <summary>
    /// 表示面板在层级窗口中的位置
    /// </summary>
    public int SiblingIndex
    {
        // Returns 0 both when there is no panel and when the panel is the first sibling, so 0
        // alone cannot tell these apart.
        get { if (PanelTran != null) { return PanelTran.GetSiblingIndex(); } else { return 0; } }
    }
    /// <summary>
    /// 表示面板相对于最大层级的偏移
    /// </summary>
    public int OffsetSiblingIndex
    {
        // Example: sibling index 4 with MaxSiblingIndex 6 gives -2. Passing that to
        // SetHierarchy(false, -2) puts the panel back at 4 if the maximum has not changed.
        get { if (PanelTran != null) { return PanelTran.GetSiblingIndex() - UIManager.Instance.MaxSiblingIndex; } else { return 0; } }
    }
    /// <summary>
    /// 面板可见性
    /// </summary>
    public bool IsVisble { get { return _isVisible; } set { _isVisible = value; } }
    /// <summary>
    /// 面板类型
    /// </summary>
    public UIDialogType DialogType { get { return _dialogType; } }

    /// <summary>
    /// 面板顶级对象
    /// </summary>
    public static T Instance
    {
        get
        {
            // Double-checked lock: the outer test skips locking once the object exists, and the
            // inner test stops two threads that both saw null from each creating one.
            if (_Instance == null)
            {
                lock (lylock)
                {
                    if (_Instance == null)
                    {
                        _Instance = new T();
                    }
                }
            }
            return _Instance;
        }
    }
    /// <summary>
    /// 设置自己的类型
    /// </summary>
    /// <param name="uiDialogType"></param>
    public void CreateDialog(UIDialogType uiDialogType)
    {
        _dialogType = uiDialogType;
    }
    /// <summary>
    /// 初始化面板的一些其他配置
    /// </summary>
    public virtual void Init()
    {
    }
    /// <summary>
    /// 显示面板
    /// </summary>
    public virtual void Show()
    {
        if (_isVisible)
        {
            return;
        }
        // The panel object is built only on the first show, so Init runs once. The prefab needs a
        // CanvasGroup, because both canvas methods use it without a check.
        if (_panelGo == null)
        {
            _panelGo = UIManager.Instance.CreateDialog(_dialogType);
            _panelTran = _panelGo.transform;
            _canvasGroup = _panelGo.GetComponent<CanvasGroup>();
            _panelGo.SetActive(true);
            Init();
        }
        CanvasShowLogic();
        AfterShow();
        // The flag is set after AfterShow, so AfterShow overrides still see IsVisble as false. The
        // event then reports true.
        _isVisible = true;
        InvokeOnShowOrHideEvent();
    }
    /// <summary>
    /// 显示面板
    /// </summary>
    public virtual void Show(bool isLast, int offsetIndex = 0)
    {
        Show();
        // Runs even when Show returned early, so this overload also reorders a panel that is
        // already visible.
        SetHierarchy(isLast, offsetIndex);
    }
    /// <summary>
    /// 画布组件显示时执行
    /// </summary>
    public virtual void CanvasShowLogic()
    {
        _canvasGroup.alpha = 1f;
        _canvasGroup.blocksRaycasts = true;
    }
    /// <summary>
    /// 隐藏面板
    /// </summary>
    public virtual void Hide()
    {
        if (!_isVisible)
        {
            return;
        }
        CanvasHideLogic();
        AfterHide();
        // RecycleCom runs while IsVisble is still true. Hide before any Show never gets here,
        // because the flag starts false.
        RecycleCom();
        _isVisible = false;
        InvokeOnShowOrHideEvent();
    }
    /// <summary>
    /// 画布组件消失的时候执行
    /// </summary>
    public virtual void CanvasHideLogic()
    {
        _canvasGroup.alpha = 0f;
        _canvasGroup.blocksRaycasts = false;
    }
    /// <summary>
    /// 显示面板完成后执行的处理
    /// </summary>
    public virtual void AfterShow()
    { }
    /// <summary>
    /// 隐藏面板完成后执行的处理
    /// </summary>
    public virtual void AfterHide()
    { }
    /// <summary>
    /// 回收组件
    /// </summary>
    public virtual void RecycleCom()
    { }
    /// <summary>
    /// 设置面板在层级窗口中的位置
    /// </summary>
    /// <param name="isLast">是否位于最近面板的上层</param>
    /// <param name="offsetIndex">相对于最顶面板的偏移</param>
    public virtual void SetHierarchy(bool isLast, int offsetIndex = 0)
    {
        // Uses Unity's object truth test; before the first Show there is no Transform and nothing
        // moves.
        if (!PanelTran)
        {
            return;
        }
        if (isLast)
        {
            _panelTran.SetAsLastSibling();
        }
        else
        {
            // Example: MaxSiblingIndex 3 with offsetIndex -5 gives -2, which is clamped to 0, the
            // first child.
            int siblingIndex = UIManager.Instance.MaxSiblingIndex + offsetIndex;
            if (siblingIndex < 0)
            {
                siblingIndex = 0;
            }
            _panelTran.SetSiblingIndex(siblingIndex);
        }
    }
    public virtual void Update()
    { }
    /// <summary>
    /// 按钮统一处理
    /// 这里和业务逻辑挂钩
    /// </summary>
    /// <param name="btn"></param>
    protected virtual void OnBtnClick(Button btn)
    {
    }
    /// <summary>
    /// 订阅打开或者隐藏事件
    /// </summary>
    /// <param name="handle"></param>
    public void SubscibeOnShowOrHideEvent(DialogShowOrHideEventHandle handle)
    {
        OnShowOrHideEvent += handle;
    }
    /// <summary>
    /// 取消订阅打开或者隐藏事件
    /// </summary>
    /// <param name="handle"></param>
    public void UnsubscribeOnShowOrHideEvent(DialogShowOrHideEventHandle handle)
    {
        OnShowOrHideEvent -= handle;
    }
    /// <summary>
    /// 触发打开或者隐藏事件
    /// </summary>
    protected void InvokeOnShowOrHideEvent()
    {
        // The null test avoids an exception when nobody has subscribed. Both callers set the flag
        // first, so handlers receive the new visibility.
        if (OnShowOrHideEvent != null)
        {
            OnShowOrHideEvent(IsVisble);
        }
    }
    protected static readonly object lylock = new object();
}
