/*
 * Editor-side helper for laying out a pick-patient job in a scene. CreateNewJob builds a root
 * object with start, patient and finish child transforms. OnDrawGizmos draws a marker at each one
 * and rewrites the string fields from their current positions, and the context menu copies those
 * strings to the clipboard as one text block. The strings refresh only when gizmos are drawn, so
 * they reflect placement as of the last scene redraw.
 */
using UnityEngine;

public class PickPatientJobCreateConfig : MonoBehaviour {

    public Transform StartPos ;
    public Transform PatientPos ;
    public Transform FinishPos ;

    /// <summary>
    /// 是否显示热点，在需要通过其他地方启动这个热点的时候设置为false，通常在增加一个带设置界面的UI，用来指定位置
    /// 也不带设置指定UI的地方，可以设置的时候克隆整个热点，然后修改位置
    /// </summary>
    public bool StartPosIsVisble = true;

    /// <summary>
    /// 起始点是否可见的UI导出数值字符串
    /// </summary>
    public string StartIsVisbleStr;
    /// <summary>
    /// 起始点位置
    /// </summary>
    public string StartPositionStr;

    /// <summary>
    /// 起始点方向朝向
    /// </summary>
    public string StartRotationStr;


    /// <summary>
    /// 病人位置
    /// </summary>
    public string PatientPosStr;

    /// <summary>
    /// 目标点位置
    /// </summary>
    public string FinishPosStr;

    /// <summary>
    /// The children are parented under the new root, so moving the root moves all three points
    /// together.
    /// </summary>
    public static PickPatientJobCreateConfig CreateNewJob()
    {
        GameObject go = new GameObject("PickPatientJobSetting");
        PickPatientJobCreateConfig config = go.AddComponent<PickPatientJobCreateConfig>();

        GameObject startPosGo = new GameObject("StartPos");
        config.StartPos = startPosGo.transform;
        config.StartPos.parent = config.transform;

        GameObject patientGo = new GameObject("PatientPos");
        config.PatientPos = patientGo.transform;
        config.PatientPos.parent = config.transform;
        GameObject finishPos = new GameObject("FinishPos");
        config.FinishPos = finishPos.transform;
        config.FinishPos.parent = config.transform;
        return config;
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position + new Vector3(0, 4, 0), "接送病人任务.png", true);

        // "1" when the start point is in use, "0" otherwise.
        StartIsVisbleStr = StartPosIsVisble ? "1" : "0";
        // A hidden start point keeps its last position and rotation strings, because they are
        // refreshed only inside this branch.
        if (StartPos && StartPosIsVisble)
        {
            // Channel values are divided by 255f to map the 0–255 range to Unity's 0–1 colour
            // range.
            Gizmos.color = new Color(179 / 255f, 212 / 255f, 101 / 255f, 1);
            Gizmos.DrawCube(StartPos.position, new Vector3(2, 2, 2));
            Gizmos.DrawIcon(StartPos.position, "开始点.png", true);
            StartPositionStr = FormatVector3ToString(StartPos.position);
            StartRotationStr = FormatVector3ToString(StartPos.eulerAngles);
        }
        if (PatientPos)
        {
            Gizmos.color = new Color(0, 183 / 255f, 238 / 255f, 1);
            Gizmos.DrawSphere(PatientPos.position, 5);
            Gizmos.DrawIcon(PatientPos.position, "病人点.png", true);
            PatientPosStr = FormatVector3ToString(PatientPos.position);
        }
        if (FinishPos)
        {
            Gizmos.color = new Color(34 / 255f, 172 / 255f, 52 / 255f, 1);
            Gizmos.DrawSphere(FinishPos.position, 5);
            Gizmos.DrawIcon(FinishPos.position, "完成点.png", true);
            FinishPosStr = FormatVector3ToString(FinishPos.position);
        }
    }

    /// <summary>
    /// 复制配置信息到记事本
    /// </summary>
    [ContextMenu("复制配置配置")]
    void CopyInfoSetting()
    {
        // TextEditor.Copy writes the selected text to the system clipboard, which is why the whole
        // text is selected first.
        TextEditor tex = new TextEditor();
        string par = string.Format("起始点是否有效：{0}\n起始点位置:{1}\n起始点朝向:{2}\n病人点:{3}\n完成点:{4}", StartIsVisbleStr, StartPositionStr, StartRotationStr, PatientPosStr, FinishPosStr);

        tex.text = par;
        tex.SelectAll();
        tex.Copy();
    }

    /// <summary>
    /// Joins the components with '|' using default float formatting; for example, (1, 2.5, 3)
    /// becomes "1|2.5|3".
    /// </summary>
    string FormatVector3ToString(Vector3 v3)
    {
        return string.Format("{0}|{1}|{2}", v3.x, v3.y, v3.z);

    }
}
