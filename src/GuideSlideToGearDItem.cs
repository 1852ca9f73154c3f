/*
 * Adds nothing to BaseComponet; it only forwards type and parent to its constructor.
 */
using UnityEngine;

public class GuideSlideToGearDItem : BaseComponet {

	public GuideSlideToGearDItem(UIComType type, Transform father) : base(type, father)	{

	}
}
