/*
 * Draws one arc-shaped award-limit marker. The item is rotated about Z to the start angle, and
 * both the On and Off images are filled to the angle range as a fraction of 360. IsTwinkle only
 * toggles the On image's object. TaskAwardLimitItemConfig bundles the three values for the config
 * overload.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskAwardLimitItem : BaseComponet {

    private Image _imgOn;
    private Image _imgOff;

    private float _startAngle;
    private float _rangeAngle;
    private bool _isTwinkle;

	public TaskAwardLimitItem(UIComType type, Transform father) : base(type, father)	{
	}

    public override void Init()
    {
        base.Init();
        _imgOn = ComTran.Find("ImgAwardOn").GetComponent<Image>();
        _imgOff = ComTran.GetComponent<Image>();
    }

	public override void Recycle(){
		base.Recycle();
	}

    public void SetCom(TaskAwardLimitItemConfig config)
    {
        SetCom(config.StartAngle, config.AngleRange, config.IsTwinkle);
    }
    public void SetCom(float startAngle, float angleRange, bool isTwinkle)
    {
        _startAngle = startAngle;
        _rangeAngle = angleRange;
        _isTwinkle = isTwinkle;

        SetStartAngle(_startAngle);
        SetAngleRange(_rangeAngle);
        if (_isTwinkle)
        {
            _imgOn.gameObject.SetActive(true);
        }
        else
        {
            _imgOn.gameObject.SetActive(false);
        }
        
    }

    private void SetStartAngle(float startAngle)
    {
        // The rotation is local, so it adds to any rotation of the parent.
        _comTran.localEulerAngles = new Vector3(0, 0, startAngle);
    }
    private void SetAngleRange(float rangeAngle)
    {
        // fillAmount takes 0 to 1: a range of 90 gives 0.25 and 360 gives 1. Image clamps values
        // outside that range.
        float range = rangeAngle / 360;
        _imgOff.fillAmount = range;
        _imgOn.fillAmount = range;
    }
}

/// <summary>
/// Holds the three values for SetCom(TaskAwardLimitItemConfig); all are set once by the
/// constructor.
/// </summary>
public class TaskAwardLimitItemConfig
{
    public float StartAngle;
    public float AngleRange;
    public bool IsTwinkle;

    public TaskAwardLimitItemConfig(float startAngle, float angleRange, bool isTwinkle)
    {
        StartAngle = startAngle;
        AngleRange = angleRange;
        IsTwinkle = isTwinkle;
    }

}
