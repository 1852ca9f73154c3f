using UnityEngine.UI;

/// <summary>
/// A button whose several images follow its state; to the code it is a plain Button.
/// </summary>
public class MultiImageButton : Button
{
}
