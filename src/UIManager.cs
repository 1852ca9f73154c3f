using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The UI root. On first use it runs UIContent.Init and creates the canvas, the event system and the
/// UI camera, all kept across scene loads like the dialog singletons that live on them. Dialog
/// panels are created under the canvas; list components are pooled per UIComType.
/// </summary>
public class UIManager : BaseSinglton<UIManager>
{
    private Transform _canvasTran;
    private EventSystem _eventSystem;

    private Dictionary<UIDialogType, IBaseDialog> _dicDialog = new Dictionary<UIDialogType, IBaseDialog>();
    /// <summary>
    /// 回收的组件，失活后挂在本物体下
    /// </summary>
    private Dictionary<UIComType, Stack<GameObject>> _dicComPool = new Dictionary<UIComType, Stack<GameObject>>();

    /// <summary>
    /// 画布下最上层面板的层级
    /// </summary>
    public int MaxSiblingIndex
    {
        get { return _canvasTran.childCount - 1; }
    }

    public override void Init()
    {
        base.Init();
        DontDestroyOnLoad(gameObject);
        UIContent.Instance.Init();
        _canvasTran = CreateRoot(UIContent.Instance.CanvasPath).transform;
        _eventSystem = CreateRoot(UIContent.Instance.EventSystemPath).GetComponent<EventSystem>();
        CreateRoot(UIContent.Instance.UiCameraPath);
    }

    private GameObject CreateRoot(string path)
    {
        GameObject go = LoadInstance(path, null);
        DontDestroyOnLoad(go);
        return go;
    }

    /// <summary>
    /// Instantiates a view under parent, keeping the view's own name (no "(Clone)").
    /// </summary>
    private GameObject LoadInstance(string path, Transform parent)
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        GameObject go = Instantiate(prefab, parent);
        go.name = prefab.name;
        return go;
    }

    public void AddDialogToDic(IBaseDialog dialog)
    {
        _dicDialog[dialog.DialogType] = dialog;
    }

    /// <summary>
    /// 创建面板，放在画布最上层
    /// </summary>
    public GameObject CreateDialog(UIDialogType dialogType)
    {
        return LoadInstance(UIContent.Instance.GetDialogPath(dialogType), _canvasTran);
    }

    public void HideAllDialog()
    {
        foreach (IBaseDialog dialog in _dicDialog.Values)
        {
            dialog.Hide();
        }
    }

    /// <summary>
    /// 创建组件，优先使用回收的物体
    /// </summary>
    public GameObject CreateCom(UIComType comType)
    {
        Stack<GameObject> pool;
        if (_dicComPool.TryGetValue(comType, out pool) && pool.Count > 0)
        {
            return pool.Pop();
        }
        return LoadInstance(UIContent.Instance.GetComPath(comType), null);
    }

    public void RecycleCom(UIComType comType, GameObject comGo)
    {
        if (!_dicComPool.ContainsKey(comType))
        {
            _dicComPool.Add(comType, new Stack<GameObject>());
        }
        comGo.SetActive(false);
        comGo.transform.SetParent(transform);
        _dicComPool[comType].Push(comGo);
    }

    public void CloseEventSystem()
    {
        _eventSystem.enabled = false;
    }

    public void OpenEventSystem()
    {
        _eventSystem.enabled = true;
    }
}
