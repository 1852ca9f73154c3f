/*
 * Persistent singleton that owns the minimap camera rig. Init instantiates the rig and binds its
 * follow, look-down and whole-map cameras, all starting closed. SwitchMapMode keeps exactly one of
 * the follow and look-down cameras rendering, according to the current mode. The whole-map camera
 * is opened and closed separately and, while open, decides the orientation map icons use. Map
 * icons register and remove themselves by type, and OnMapIconListChangeEvent fires when a type
 * gains its first icon or its list becomes empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiniMapManager : BaseSinglton<MiniMapManager>
{
    /// <summary>
    /// Follow3D is the first value, so it is the mode in effect until SwitchMapMode is called.
    /// </summary>
    public enum MiniMapMode
    {
        Follow3D, //第三人称3D
        LookDown2D,//俯瞰视角跟随2D
        LookDownFollow2D,//俯瞰视角跟随2D
    }

    private const string PREFAB_PATH = "Camera/CameraMap";

    public delegate void OnGabolMapIconListChangeEventHandle();
    public event OnGabolMapIconListChangeEventHandle OnMapIconListChangeEvent;

    private MiniMap _curMiniMap;

    private GameObject _cameraMapGo;
    private CameraMapFollow _cameraMapFollow;
    private CameraMapLookDown _cameraMapLookDown;
    private CameraMapAll _cameraMapAll;

    //小地图摄像机和地图图标朝向
    public Quaternion CurMiniMapIconRotation
    {
        // The whole-map view always looks straight down, so it overrides the per-mode rotation.
        // LookDownFollow2D returns the live camera rotation, and LookDown2D returns a fixed
        // top-down rotation.
        get
        {
            if (_isOpenGobalMap)
            {
                return Quaternion.LookRotation(-Vector3.up);
            }
            else
            {
                switch (_curMode)
                {
                    case MiniMapMode.LookDownFollow2D:
                        return _cameraMapLookDown.Camera.transform.rotation;
                    case MiniMapMode.Follow3D:
                        return _cameraMapFollow.transform.rotation;
                    case MiniMapMode.LookDown2D:
                        return Quaternion.LookRotation(-Vector3.up);
                }
            }
            return Quaternion.LookRotation(-Vector3.up);
        }
    }

    private MiniMapMode _curMode;
    public MiniMapMode CurMode { get { return _curMode; } }


    private Dictionary<MapIconType, List<MapIcon>> _dicMapIcon = new Dictionary<MapIconType, List<MapIcon>>();

    private Dictionary<MapIconType, MapIconContent> _dicMapIconContents = new Dictionary<MapIconType, MapIconContent>();

    private bool _isOpenGobalMap;

    public bool IsOpenGobalMap
    {
        get
        { return _isOpenGobalMap; }
    }
    /// <summary>
    /// DontDestroyOnLoad keeps the manager object across scene loads. The rig prefab must contain
    /// children named CameraMapFollow, CameraMapLookDown and CameraMapAll. Both renders start
    /// closed until OpenMiniMapRender or OpenGobalMiniMapRender is called.
    /// </summary>
    public override void Init()
    {
        base.Init();
        DontDestroyOnLoad(gameObject);

        _dicMapIconContents = UtilsTools.GetMapIconContentsByType();

        _cameraMapGo = UtilsTools.CreateGameObject(PREFAB_PATH, null);
        _cameraMapFollow = CameraMapFollow.BuildBind(_cameraMapGo.transform.Find("CameraMapFollow").gameObject);
        _cameraMapLookDown = CameraMapLookDown.BuildBind(_cameraMapGo.transform.Find("CameraMapLookDown").gameObject);
        _cameraMapAll = CameraMapAll.BuildBind(_cameraMapGo.transform.Find("CameraMapAll").gameObject);
        CloseMiniMapRender();
        CloseGobelMiniMapRender();
    }

    public override void Build()
    {
        base.Build();
    }


    /// <summary>
    /// Closes and hides both mode cameras first, then reopens only the one the mode needs. The two
    /// look-down modes share one camera and differ only in whether it follows the player's
    /// rotation.
    /// </summary>
    public void SwitchMapMode(MiniMapMode mode)
    {
        _curMode = mode;
        _cameraMapFollow.CloseRender();
        _cameraMapLookDown.CloseRender();

        _cameraMapFollow.SetVisble(false);
        _cameraMapLookDown.SetVisble(false);

        switch (_curMode)
        {
            case MiniMapMode.Follow3D:
                _cameraMapFollow.OpenRender();
                _cameraMapFollow.SetVisble(true);
                break;
            case MiniMapMode.LookDownFollow2D:
                _cameraMapLookDown.OpenRender();
                _cameraMapLookDown.SetFollowRota(true);
                _cameraMapLookDown.SetVisble(true);
                break;

            case MiniMapMode.LookDown2D:
                _cameraMapLookDown.OpenRender();
                _cameraMapLookDown.SetFollowRota(false);
                _cameraMapLookDown.SetVisble(true);
                break;
        }
    }


    /// <summary>
    /// Cycles Follow3D → LookDownFollow2D → LookDown2D → Follow3D; ChangeMiniMapModeLeft walks the
    /// same ring in reverse.
    /// </summary>
    public void ChangeMiniMapModeRight()
    {
        switch (_curMode)
        {
            case MiniMapMode.Follow3D:
                SwitchMapMode(MiniMapMode.LookDownFollow2D);
                break;
            case MiniMapMode.LookDownFollow2D:
                SwitchMapMode(MiniMapMode.LookDown2D);
                break;
            case MiniMapMode.LookDown2D:
                SwitchMapMode(MiniMapMode.Follow3D);
                break;
        }
    }

    public void ChangeMiniMapModeLeft()
    {
        switch (_curMode)
        {
            case MiniMapMode.Follow3D:
                SwitchMapMode(MiniMapMode.LookDown2D);
                break;
            case MiniMapMode.LookDown2D:
                SwitchMapMode(MiniMapMode.LookDownFollow2D);
                break;
            case MiniMapMode.LookDownFollow2D:
                SwitchMapMode(MiniMapMode.Follow3D);
                break;
        }
    }

    public void SetPlayerTarget(Transform player)
    {
        _cameraMapFollow.SetFollowTarget(player);
        _cameraMapLookDown.SetFollowTarget(player);
    }


    /// <summary>
    /// Activating the root is not enough, because SwitchMapMode set each mode camera's open or
    /// closed state on its own; reapplying the mode restores them.
    /// </summary>
    public void OpenMiniMapRender()
    {
        _cameraMapGo.SetActive(true);
        SwitchMapMode(_curMode);
    }
    public void CloseMiniMapRender()
    {
        _cameraMapGo.SetActive(false);
    }

    /// <summary>
    /// Centres the whole-map camera on the given MiniMap and copies its orthographic size, so the
    /// area that camera covers comes from that MiniMap.
    /// </summary>
    public void BindMiniMap(MiniMap miniMap)
    {
        _curMiniMap = miniMap;
        _cameraMapAll.transform.position = _curMiniMap.transform.position;
        _cameraMapAll.Camera.orthographicSize = _curMiniMap.OrthoSize;
    }

    /// <summary>
    /// Binds the texture to the current mode's camera and detaches it from the other camera. After
    /// a mode change this must be called again to keep the texture fed.
    /// </summary>
    public void SetCurModeRenderTex(RenderTexture tex)
    {
        switch (_curMode)
        {
            case MiniMapMode.Follow3D:
                _cameraMapFollow.Camera.targetTexture = tex;
                _cameraMapLookDown.Camera.targetTexture = null;
                break;
            case MiniMapMode.LookDown2D:
            case MiniMapMode.LookDownFollow2D:
                _cameraMapLookDown.Camera.targetTexture = tex;
                _cameraMapFollow.Camera.targetTexture = null;
                break;
        }
    }

    /// <summary>
    /// Sets _isOpenGobalMap, which switches CurMiniMapIconRotation to top-down while the whole map
    /// is shown.
    /// </summary>
    public void OpenGobalMiniMapRender(RenderTexture targetRenderTex)
    {
        _isOpenGobalMap = true;
        _cameraMapAll.Camera.targetTexture = targetRenderTex;
        _cameraMapAll.OpenRender();
        _cameraMapAll.SetVisble(true);
    }

    public void CloseGobelMiniMapRender()
    {
        _cameraMapAll.SetVisble(false);
        _cameraMapAll.CloseRender();
        _isOpenGobalMap = false;
    }

    /// <summary>
    /// Nothing checks for duplicates, so the same icon registered twice counts twice. The event
    /// fires only when a type's count goes from 0 to 1.
    /// </summary>
    public void RegisterMapIcon(MapIcon mapIcon)
    {
        if (!_dicMapIcon.ContainsKey(mapIcon.IconType))
        {
            List<MapIcon> list = new List<MapIcon>();
            _dicMapIcon.Add(mapIcon.IconType, list);
            list.Add(mapIcon);
        }
        else
        {
            _dicMapIcon[mapIcon.IconType].Add(mapIcon);
        }
        if (_dicMapIcon[mapIcon.IconType].Count == 1)
        {
            if (OnMapIconListChangeEvent != null)
                OnMapIconListChangeEvent();
        }
    }

    /// <summary>
    /// Removal leaves an empty list under the key, which GetCurIconlist filters out. The event
    /// fires whenever the list is empty after the Remove call.
    /// </summary>
    public void RemoveMapIcon(MapIcon mapIcon)
    {
        if (!_dicMapIcon.ContainsKey(mapIcon.IconType))
        {
            return;
        }
        _dicMapIcon[mapIcon.IconType].Remove(mapIcon);
        if (_dicMapIcon[mapIcon.IconType].Count == 0)
        {
            if (OnMapIconListChangeEvent != null)
                OnMapIconListChangeEvent();
        }
    }

    private bool CheckMapIcon(List<MapIcon> list, MapIcon mapIcon)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == mapIcon)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the types that currently hold at least one icon, in dictionary enumeration order.
    /// </summary>
    public List<MapIconType> GetCurIconlist()
    {
        List<MapIconType> iconlist = new List<MapIconType>();
        foreach (var kpv in _dicMapIcon)
        {
            if (kpv.Value.Count > 0)
            {
                iconlist.Add(kpv.Key);
            }
        }
        return iconlist;
    }

    /// <summary>
    /// Logs and returns null when the type has no config, so callers must handle null.
    /// </summary>
    public MapIconContent FindMapIconContent(MapIconType mapIconType)
    {

        if (_dicMapIconContents.ContainsKey(mapIconType))
        {
            return _dicMapIconContents[mapIconType];
        }
        Debug.LogError("不存在枚举为：" + mapIconType + "的配置");
        return null;
    }
}
