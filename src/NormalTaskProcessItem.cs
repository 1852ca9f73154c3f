/*
 * Marks one task-progress step as finished or unfinished by changing the alpha of the Image on the
 * item's own object. FinishShow sets full opacity and UnFinishShow sets 0.5, with the colour
 * channels kept white.
 */
using UnityEngine;
using UnityEngine.UI;

public class NormalTaskProcessItem : BaseComponet 
{
    private Image _imgicon;

    private static Color ColorFinish = new Color(1, 1, 1, 1);
    private static Color ColorUnFinish = new Color(1, 1, 1, 0.5f);

    public NormalTaskProcessItem(UIComType type, Transform father) : base(type, father)	{

	}

    public override void Init()
    {
        base.Init();
        _imgicon = ComTran.GetComponent<Image>();
    }

	public override void Recycle(){
		base.Recycle();
	}

    public void FinishShow()
    {
        _imgicon.color = ColorFinish;
    }
    public void UnFinishShow()
    {
        _imgicon.color = ColorUnFinish;
    }


}
