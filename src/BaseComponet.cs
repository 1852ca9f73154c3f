using UnityEngine;

/// <summary>
/// One list element built for its UIComType. The object comes from UIManager.CreateCom and is
/// handed back through Recycle.
/// </summary>
public class BaseComponet : IBaseComponet
{
    /// <summary>
    /// 组件游戏物体
    /// </summary>
    protected GameObject _comGo;
    /// <summary>
    /// 组件Transform
    /// </summary>
    protected Transform _comTran;
    /// <summary>
    /// 组件类型
    /// </summary>
    protected UIComType _comType;
    /// <summary>
    /// 表示组件的可见性
    /// </summary>
    protected bool _isVisble;


    /// <summary>
    /// 数据的可见性
    /// </summary>
    public bool IsVisble { get { return _isVisble; } }
    /// <summary>
    /// 组件类型
    /// </summary>
    public UIComType ComType { get { return _comType; } }
    /// <summary>
    /// 组件游戏物体
    /// </summary>
    public GameObject ComGo { get { return _comGo; } }
    /// <summary>
    /// 组件Transform
    /// </summary>
    public Transform ComTran { get { return _comTran; } }


    /// <summary>
    /// Init runs from this constructor, before any derived constructor body, so an override sees
    /// only field initializers.
    /// </summary>
    public BaseComponet(UIComType type, Transform father)
    {
        _comType = type;
        _comGo = UIManager.Instance.CreateCom(type);
        _comGo.SetActive(true);
        _isVisble = true;
        _comTran = _comGo.transform;
        _comTran.SetParent(father);
        // SetParent keeps the world placement by default, so scale and position are reset to the
        // parent's origin at unit scale.
        _comTran.localScale = new Vector3(1, 1, 1);
        _comTran.localPosition = new Vector3(0, 0, 0);
        Init();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init()
    {
    }
    /// <summary>
    /// 设置数据
    /// </summary>
    public virtual void SetCom()
    {
    }
    /// <summary>
    /// 回收
    /// </summary>
    public virtual void Recycle()
    {
        if (_comGo != null)
        {
            UIManager.Instance.RecycleCom(_comType, _comGo);
        }
    }
    /// <summary>
    /// 设置数据的可见性
    /// </summary>
    /// <param name="isVisble">可见性标志</param>
    public void SetVisble(bool isVisble)
    {
        // Compares against the stored flag, not the object's active state. Toggling the object
        // elsewhere leaves the flag stale.
        if (_isVisble == isVisble)
        {
            return;
        }
        ComGo.SetActive(isVisble);
        _isVisble = isVisble;
    }
}
