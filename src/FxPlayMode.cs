/// <summary>
/// 特效播放方式：世界坐标，或挂在父节点下的本地坐标
/// </summary>
public enum FxPlayMode
{
    WorldPos,
    LocalPos,
}
