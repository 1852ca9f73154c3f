// Stands in for the LorroFen SDK wrapper (video check, open QQ chat, open mail client).
using UnityEngine;

public class LorroFenAdManager
{
    public static readonly LorroFenAdManager Instance = new LorroFenAdManager();

    public bool HasVideo(string page) { return AlneNorAdManager.Instance.HaveVideo(page); }

    public void SkipQQ(string qqNumber)
    {
        Debug.Log("open qq: " + qqNumber);
    }

    public void OpenEmail()
    {
        Debug.Log("open email");
    }
}
