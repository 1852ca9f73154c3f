/*
 * Adds nothing beyond BaseComponet; it only passes type and parent to the base constructor.
 */
using UnityEngine;

public class GuideClickItem : BaseComponet {

	public GuideClickItem(UIComType type, Transform father) : base(type, father)	{

	}
}
