using UnityEngine;

/// <summary>
/// UI helpers; the loaders are UtilsTools' under the UI's name.
/// </summary>
public static class UITools
{
    public static Sprite LoadSprite(string resPath)
    {
        return UtilsTools.LoadSprite(resPath);
    }
}
