/*
 * Shows the mini-map camera's picture on the driving screen through a render texture that this
 * dialog owns and hands to MiniMapManager. Init builds the texture once. AfterShow aims the
 * manager at the current vehicle, turns rendering on and gives it the texture, and AfterHide turns
 * rendering off. The left and right buttons switch mode and hand the texture over again, and the
 * map button opens the city map.
 */
using UnityEngine;
using UnityEngine.UI;
using CitySimulation;

/// <summary>
/// 驾驶界面的小地图：显示当前地图模式相机的画面，左右按钮切换模式，点击地图打开全城地图
/// </summary>
public class MiniMapSubDialog : BaseSubDialog
{
    private const int MAP_TEXTURE_SIZE = 256;

    private RawImage _rawImageMap;
    private Button _btnLeft;
    private Button _btnRight;
    private Button _btnOpenMap;
    private RenderTexture _mapTexture;

    public override void Init()
    {
        base.Init();
        _rawImageMap = PanelTran.Find("MapTexture").GetComponent<RawImage>();
        _btnLeft = PanelTran.Find("BtnLeft").GetComponent<Button>();
        _btnRight = PanelTran.Find("BtnRight").GetComponent<Button>();
        _btnOpenMap = PanelTran.Find("BtnOpenMap").GetComponent<Button>();

        // This is 256 by 256 with a 16-bit depth buffer. It is made once here, so every later show
        // reuses the same texture.
        _mapTexture = new RenderTexture(MAP_TEXTURE_SIZE, MAP_TEXTURE_SIZE, 16);
        _rawImageMap.texture = _mapTexture;

        _btnLeft.onClick.AddListener(() => { OnBtnClick(_btnLeft); });
        _btnRight.onClick.AddListener(() => { OnBtnClick(_btnRight); });
        _btnOpenMap.onClick.AddListener(() => { OnBtnClick(_btnOpenMap); });
    }

    /// <summary>
    /// 每次显示都重新跟随当前车，因为车可能已经换过
    /// </summary>
    public override void AfterShow()
    {
        base.AfterShow();
        BaseSinglton<MiniMapManager>.Instance.SetPlayerTarget(VehicleManager.Instance.CurDriveVehicleObj.transform);
        // Rendering is turned on before the texture is handed over, and AfterHide turns it off
        // again.
        BaseSinglton<MiniMapManager>.Instance.OpenMiniMapRender();
        BaseSinglton<MiniMapManager>.Instance.SetCurModeRenderTex(_mapTexture);
    }

    public override void AfterHide()
    {
        base.AfterHide();
        BaseSinglton<MiniMapManager>.Instance.CloseMiniMapRender();
    }

    /// <summary>
    /// 切换模式后换了相机，画面要重新指给当前模式的相机
    /// </summary>
    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnLeft)
        {
            BaseSinglton<MiniMapManager>.Instance.ChangeMiniMapModeLeft();
            // The texture is handed over right after each mode change, because the same change
            // replaces the camera that draws it.
            BaseSinglton<MiniMapManager>.Instance.SetCurModeRenderTex(_mapTexture);
        }
        else if (btn == _btnRight)
        {
            BaseSinglton<MiniMapManager>.Instance.ChangeMiniMapModeRight();
            BaseSinglton<MiniMapManager>.Instance.SetCurModeRenderTex(_mapTexture);
        }
        else if (btn == _btnOpenMap)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick);
            BaseDialog<GobalMapDiaolg>.Instance.Show(true);
        }
    }
}
