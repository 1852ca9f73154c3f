/*
 * Shows the whole-city map: Init creates one render texture for the panel's image, AfterShow has
 * MiniMapManager render the global map into it and builds a legend row per icon type, and
 * AfterHide stops that rendering. RecycleCom returns the legend rows so the next show starts
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 全城地图：显示全图相机的画面，以及地图上现有图标种类的图例
/// </summary>
public class GobalMapDiaolg : BaseDialog<GobalMapDiaolg>
{
    private const int MAP_TEXTURE_SIZE = 1024;

    private RawImage _rawImageMap;
    private Button _btnClose;
    private Transform _iconListTran;
    private RenderTexture _mapTexture;
    private List<MapIconItem> _mapIconItems = new List<MapIconItem>();

    public override void Init()
    {
        base.Init();
        _rawImageMap = PanelTran.Find("MapTexture").GetComponent<RawImage>();
        _btnClose = PanelTran.Find("BtnClose").GetComponent<Button>();
        _iconListTran = PanelTran.Find("IconList");

        // 1024 by 1024 with a 16-bit depth buffer; it is created once in Init and reused on every
        // show.
        _mapTexture = new RenderTexture(MAP_TEXTURE_SIZE, MAP_TEXTURE_SIZE, 16);
        _rawImageMap.texture = _mapTexture;

        _btnClose.onClick.AddListener(() => { OnBtnClick(_btnClose); });
    }

    public override void AfterShow()
    {
        base.AfterShow();
        BaseSinglton<MiniMapManager>.Instance.OpenGobalMiniMapRender(_mapTexture);
        foreach (MapIconType mapIconType in BaseSinglton<MiniMapManager>.Instance.GetCurIconlist())
        {
            // Legend rows are created on every show, one per icon type MiniMapManager currently
            // reports.
            MapIconItem item = new MapIconItem(UIComType.MapIconItem, _iconListTran);
            item.SetCom(mapIconType);
            _mapIconItems.Add(item);
        }
    }

    public override void AfterHide()
    {
        base.AfterHide();
        BaseSinglton<MiniMapManager>.Instance.CloseGobelMiniMapRender();
    }

    public override void RecycleCom()
    {
        base.RecycleCom();
        foreach (MapIconItem item in _mapIconItems)
        {
            item.Recycle();
        }
        // Clearing the list keeps already recycled rows from being recycled again next time.
        _mapIconItems.Clear();
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnClose)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            Hide();
        }
    }
}
