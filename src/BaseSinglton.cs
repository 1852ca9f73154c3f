using UnityEngine;

/// <summary>
/// A manager that lives on its own GameObject. The first use of Instance creates the object, adds
/// T to it and runs Init; Build is called by the scene that needs the manager's objects.
/// </summary>
public class BaseSinglton<T> : MonoBehaviour where T : BaseSinglton<T>
{
    /// <summary>
    /// 单例
    /// </summary>
    private static T _instance;

    /// <summary>
    /// 单例，第一次访问时创建
    /// </summary>
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                _instance.Init();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init()
    {
    }

    /// <summary>
    /// 构建管理器需要的场景物体
    /// </summary>
    public virtual void Build()
    {
    }
}
