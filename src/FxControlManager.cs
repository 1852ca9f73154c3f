/*
 * Pools particle effects per config id and hands them out for playback. Each pool entry is an
 * FxObject built from the prefab path in its FxConfigContent, parented under this persistent
 * manager and capped at that config's MaxCount. Play reuses an idle entry if there is one;
 * otherwise it creates one while under the cap, and otherwise it restarts the entry that has
 * played longest. FxObject calls back into RecycleFxObject when its particles stop and into
 * FxObjectBeenDestroy when its GameObject is destroyed, which keeps the lists in step with the
 * scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class FxControlManager : MonoBehaviour
{
    private static FxControlManager _instance = null;
    private static readonly object _lock = new object();

    bool _isInit = false;
    Dictionary<int, List<FxObject>> _dicFxObjects = new Dictionary<int, List<FxObject>>();
    /// <summary>
    /// Created lazily on first access behind a double-checked lock. The GameObject survives scene
    /// loads, so pooled effects parented under it persist too.
    /// </summary>
    public static FxControlManager Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject("(Singleton)FxControlManager");
                        DontDestroyOnLoad(singleton);
                        _instance = singleton.AddComponent<FxControlManager>();
                        _instance.Init();
                    }
                }
            }
            return _instance;
        }
    }

    public void Init()
    {
      }

    FxObject CreateFxObject(int id)
    {
        FxConfigContent fxConfigContent = FindContent(id);
        var fxObject = ResourcesLoadFxObject(fxConfigContent.Path);
        fxObject.Init(fxConfigContent);
        return fxObject;
    }

    FxObject ResourcesLoadFxObject(string path)
    {
        // Resources.Load returns null for a missing path, which makes Instantiate throw. The copy
        // is parented to the manager and left inactive until it is played.
        var perfab = GameObject.Instantiate(Resources.Load(path, typeof(GameObject)) as GameObject);

        FxObject fxObject = perfab.AddComponent<FxObject>();

        perfab.transform.SetParent(this.transform);

        perfab.SetActive(false);
        return fxObject;
    }

    /// <summary>
    /// Pre-creates up to count entries and stops early at MaxCount. For example, MaxCount 5 with 3
    /// existing entries and count 4 creates 2 and returns. A count of 0 or less creates nothing,
    /// not even the empty list.
    /// </summary>
    public void OrderFx(int id, int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            if (!_dicFxObjects.ContainsKey(id))
            {
                List<FxObject> list = new List<FxObject>();
                _dicFxObjects.Add(id, list);
            }
            if (_dicFxObjects[id].Count < FindContent(id).MaxCount)
            {
                FxObject fxObject = CreateFxObject(id);
                _dicFxObjects[id].Add(fxObject);
            }
            else
            {
                return;
            }
        }
    }

    public FxObject PlayFx(int id, Vector3 worldPos)
    {
        return Play(id, worldPos, FxPlayMode.WorldPos, null);
    }

    public FxObject PlayFx(int id, Transform father, Vector3 localPos)
    {
        return Play(id, localPos, FxPlayMode.LocalPos, father);
    }


    /// <summary>
    /// Unity defers Destroy to the end of the frame, so Clear runs before the objects' OnDestroy
    /// callbacks, and their later Remove calls find nothing.
    /// </summary>
    public void ClearFxObjects(int id)
    {
        if (_dicFxObjects.ContainsKey(id))
        {
            for (int i = 0; i < _dicFxObjects[id].Count; i++)
            {
                Destroy(_dicFxObjects[id][i].gameObject);
            }
            _dicFxObjects[id].Clear();
        }
    }


    FxObject Play(int id, Vector3 pos, FxPlayMode fxPlayMode, Transform father)
    {
        if (!_dicFxObjects.ContainsKey(id))
        {
            List<FxObject> list = new List<FxObject>();
            _dicFxObjects.Add(id, list);
        }

        for (int i = 0; i < _dicFxObjects[id].Count; i++)
        {
            if (!_dicFxObjects[id][i].IsInUse)
            {
                Play(_dicFxObjects[id][i], pos, father, fxPlayMode);
                return _dicFxObjects[id][i];
            }
        }

        //当可用FX对象不存在，则新创
        if (_dicFxObjects[id].Count < FindContent(id).MaxCount)
        {
            FxObject fxObject = CreateFxObject(id);
            _dicFxObjects[id].Add(fxObject);
            Play(fxObject, pos, father, fxPlayMode);
            return fxObject;
        }

        //空间已经用满则清一个正在播放中的播放时间最长的Fx
        int max = 0;
        float maxTime = 0;
        // The comparison is strict, so ties keep the earlier index. PlayTimes 0.4, 1.2, 0.7 pick
        // index 1, and all zeros leave index 0.
        for (int i = 0; i < _dicFxObjects[id].Count; i++)
        {
            if (_dicFxObjects[id][i].PlayTime > maxTime)
            {
                max = i;
                maxTime = _dicFxObjects[id][i].PlayTime;
            }
        }
        // Recycling first stops the entry and reparents it to the manager, so a local-position
        // play can then attach it to a new parent.
        RecycleFxObject(_dicFxObjects[id][max]);
        Play(_dicFxObjects[id][max], pos, father, fxPlayMode);
        return _dicFxObjects[id][max];
    }

    void Play(FxObject fxObject, Vector3 pos, Transform father, FxPlayMode fxPlayMode)
    {
        switch (fxPlayMode)
        {
            case FxPlayMode.WorldPos:
                fxObject.PlayInWorldPos(pos);
                break;
            case FxPlayMode.LocalPos:
                fxObject.PlayInLoaclPos(father, pos);
                break;
        }
    }


    public void RecycleFxObject(FxObject fxObject)
    {
        fxObject.RecycleFxObject();
        fxObject.transform.SetParent(transform);
    }

    public void FxObjectBeenDestroy(FxObject fxObject)
    {
        // Unknown ids are ignored, and List.Remove simply returns false when ClearFxObjects has
        // already emptied the list.
        if (!_dicFxObjects.ContainsKey(fxObject.ID))
        {
            return;
        }

        _dicFxObjects[fxObject.ID].Remove(fxObject);
    }

    /// <summary>
    /// Every creation and cap check goes through here, so an id missing from ContentManager's table
    /// throws instead of returning null.
    /// </summary>
    FxConfigContent FindContent(int id)
    {
        if (ContentManager.Instance.DicFxConfigContents.ContainsKey(id))
        {
            return ContentManager.Instance.DicFxConfigContents[id];
        }

        throw new System.Exception("字典找不到" + id + "的特效配置");
    }
}
