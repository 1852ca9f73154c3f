/// <summary>
/// 游戏里相机对象的共同操作：开关渲染与显隐
/// </summary>
public interface ICamera
{
    void OpenRender();
    void CloseRender();
    void SetVisble(bool isVisble);
}
