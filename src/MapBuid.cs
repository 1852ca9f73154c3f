/*
 * Renders three overhead map layers (road, building and path way) to PNG files. CreateMapImg gives
 * each assigned camera its own square RenderTexture and renders it once. SaveCameraRenderToTex2D
 * then reads the active texture back into a Texture2D and writes it under the project data folder.
 * InitSetCom, available from the component's context menu, fills the three camera fields from
 * child objects found by name.
 */
using UnityEngine;

public class MapBuid : MonoBehaviour {

    public Camera RoadCamera;
    public Camera BuildingCamera;
    public Camera PathWayCamera;

    void Start () {
		
	}
	
	void Update () {
		
	}
    /// <summary>
    /// 创造地图小图
    /// </summary>
    public void CreateMapImg(int mapSize,string path)
    {
        // One texture per camera, each mapSize by mapSize with a 32 bit depth buffer; released once
        // saved.
        RenderTexture RenderTexture_1 = new RenderTexture(mapSize, mapSize, 32, RenderTextureFormat.ARGB32);
        RenderTexture RenderTexture_2 = new RenderTexture(mapSize, mapSize, 32, RenderTextureFormat.ARGB32);
        RenderTexture RenderTexture_3 = new RenderTexture(mapSize, mapSize, 32, RenderTextureFormat.ARGB32);
        // Each camera keeps its target only for the capture. The targets are cleared again below,
        // before the textures are destroyed, so no camera is left pointing at a destroyed texture.
        RoadCamera.targetTexture = RenderTexture_1;
        BuildingCamera.targetTexture = RenderTexture_2;
        PathWayCamera.targetTexture = RenderTexture_3;
        // Each Render is followed at once by its save, because the save reads from whichever
        // texture it makes active. A mapSize of 512 yields three 512 by 512 images.
        RoadCamera.Render();
        SaveCameraRenderToTex2D(RenderTexture_1,"/"+ path + "/MapBuid_Road.png");
        BuildingCamera.Render();
        SaveCameraRenderToTex2D(RenderTexture_2, "/" + path + "/MapBuid_Buiding.png");
        PathWayCamera.Render();
        SaveCameraRenderToTex2D(RenderTexture_3, "/" + path + "/MapBuid_PathWay.png");
        RoadCamera.targetTexture = null;
        BuildingCamera.targetTexture = null;
        PathWayCamera.targetTexture = null;
        RenderTexture.active = null;
        Destroy(RenderTexture_1);
        Destroy(RenderTexture_2);
        Destroy(RenderTexture_3);
        
    }
    /// <summary>
    /// 保存贴图到文件
    /// </summary>
    /// <param name="renderTex"></param>
    /// <param name="filePath"></param>
    private void SaveCameraRenderToTex2D(RenderTexture renderTex, string filePath)
    {
        // ReadPixels copies from RenderTexture.active, so the target has to be made active before
        // the read. Apply then uploads the pixels to the Texture2D before it is encoded.
        RenderTexture.active = renderTex;
        Texture2D text2d = new Texture2D(renderTex.width, renderTex.height);
        text2d.ReadPixels(new Rect(0, 0, text2d.width, text2d.height), 0, 0);
        text2d.Apply();
        string text2dStr = Application.dataPath +"/"+ filePath;
        // The write goes under Application.dataPath. File.WriteAllBytes throws if the path folder
        // does not exist.
        System.IO.File.WriteAllBytes(text2dStr, text2d.EncodeToPNG());
        Destroy(text2d);
        Debug.Log("图片保存成功"+ text2dStr);
    }

    /// <summary>
    /// 获取所有摄像机
    /// </summary>
    [ContextMenu("获取组件")]
    public void InitSetCom()
    {
        // Transform.Find returns null for a missing child name, so GetComponent would then throw
        // NullReferenceException.
        RoadCamera = transform.Find("CameraRoad").GetComponent<Camera>();
        BuildingCamera = transform.Find("CameraBuilding").GetComponent<Camera>();
        PathWayCamera = transform.Find("CameraPathWay").GetComponent<Camera>();
    }
}
