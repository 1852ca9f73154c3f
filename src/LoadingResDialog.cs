/*
 * Runs a loading overlay that stays up until every registered LoadingPoint reports completion.
 * PaddingLodingPoint adds a point and opens the overlay with its in clip if needed. When that clip
 * ends, the waiting and spinner clips start and Update, hooked to the timer manager in AfterShow,
 * begins checking the points each frame. Once all are complete, it runs the point callbacks,
 * clears the list and plays the out clip, whose end event hides the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LoadingResDialog : BaseDialog<LoadingResDialog>
{
	public delegate void OnAnimHandle();

	private OnAnimHandle _onHideAnimEndCallBack;

	private const string ANIM_NAME_IN = "UI_Loading_In";
	private const string ANIM_NAME_OUT = "UI_Loading_Out";
	private const string ANIM_NAME_WAIT = "UI_Loading_Wait";
	private const string ANIM_NAME_SPIN = "UI_Loading_Spin";
	private Animation _anim;
	private Animation _animSpin;

	private bool _isOpenLoadingPointCheck = false;

	private bool _isPlayingHideAnim = false;
	
	private Text _txtTips;

	private Text _txtLoading;

	private Image _imgLoadLogo;

	/// <summary>
	/// Points stay in this list until InvokeCompleteHandle clears it after all of them have
	/// completed.
	/// </summary>
	private List<LoadingPoint> _listLoadingPoint = new List<LoadingPoint>();

	public override void Init()
	{
		base.Init();
		_anim = PanelTran.GetComponent<Animation>();
		_animSpin = PanelTran.Find("TxtLoading").GetComponent<Animation>();
		AnimationEventLoader animEventLoader = AnimationEventLoader.BuildBind(_anim);
		animEventLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_IN), 1.0f, OnShowAnimEnd);
		animEventLoader.AddAnimationEvent(_anim.GetClip(ANIM_NAME_OUT), 1.0f, OnHideAnimEnd);

		_isOpenLoadingPointCheck = false;
		_isPlayingHideAnim = false;

		_txtTips = PanelTran.Find("TxtTips").GetComponent<Text>();

		_txtLoading = PanelTran.Find("TxtLoading").GetComponent<Text>();
		_imgLoadLogo = PanelTran.Find("ImgGameLogo").GetComponent<Image>();

	}

	public override void Show()
	{
		base.Show();
	}

	public override void CanvasHideLogic()
	{
		if (_anim != null)
		{
			_anim.Stop();
		}
		base.CanvasHideLogic();
	}

	public override void AfterShow()
	{
		base.AfterShow();
        _txtTips.text = LanguageManager.Instance.GetValue(1026001);
        _txtLoading.text = LanguageManager.Instance.GetValue(1026002);
        _imgLoadLogo.sprite = UITools.LoadSprite(LanguageManager.Instance.GetValue(1026003));
		_isOpenLoadingPointCheck = false;
		_isPlayingHideAnim = false;
		TimerManager.Instance.UpdateDelegateEvent += Update;
		// Input through the event system stays closed while the overlay is shown; AfterHide opens
		// it again.
		UIManager.Instance.CloseEventSystem();
	}

    //make sure all the loading point are compelete, this dialog will auto close.
	public override void Update()
	{
		base.Update();
		// Checking starts only when the in clip ends, in OnShowAnimEnd. With an empty list the
		// loop passes at once, so completion runs on the first checked frame.
		if (!_isOpenLoadingPointCheck)
		{
			return;
		}

		for (int i = 0; i < _listLoadingPoint.Count; i++)
		{
			if (!_listLoadingPoint[i].IsCompelete)
			{
				return;
			}
		}

		InvokeCompleteHandle();
		HideByAnim();

	}

	public override void AfterHide()
	{
		base.AfterHide();
		_animSpin.Stop();
		TimerManager.Instance.UpdateDelegateEvent -= Update;
		_isOpenLoadingPointCheck = false;
		UIManager.Instance.OpenEventSystem();
	}

	public void ShowByAnim()
	{
		Show(true, 0);
		_anim.Play(ANIM_NAME_IN);
	}

	private void HideByAnim()
	{
		_anim.Play(ANIM_NAME_OUT);
		_isPlayingHideAnim = true;
	}

	private void OnShowAnimEnd()
	{
		PlayAnimWaiting();
		_isOpenLoadingPointCheck = true;
	}

	private void OnHideAnimEnd()
	{
		Hide();
	}

	private void PlayAnimWaiting()
	{
		_anim.Play(ANIM_NAME_WAIT);
		_animSpin.Play(ANIM_NAME_SPIN);
		_isPlayingHideAnim = false;
	}

	private void InvokeOnHideAnimEndHandle()
	{
		if (_onHideAnimEndCallBack != null)
		{
			_onHideAnimEndCallBack();
		}
	}

	public LoadingPoint PaddingLodingPoint()
	{
		LoadingPoint point = new LoadingPoint();
		_listLoadingPoint.Add(point);
		if (!IsVisble)
		{
			ShowByAnim();
		}
		else
		{
			// A point added while the out clip plays stops that clip and resumes the waiting loop.
			// The check flag stays set, so the overlay closes again once the new point completes.
			if (_isPlayingHideAnim)
			{
				_onHideAnimEndCallBack = null;
				_anim.Stop(ANIM_NAME_OUT);
				PlayAnimWaiting();
			}
		}
		return point;
	}

	public void InvokeCompleteHandle()
	{
		// Callbacks run in the order the points were added; a point completed without a handle
		// runs nothing.
		for (int i = 0; i < _listLoadingPoint.Count; i++)
		{
			_listLoadingPoint[i].InvokeCompeleteHandle();
		}
		_listLoadingPoint.Clear();
	}

}

public class LoadingPoint
{
	public delegate void OnCompeleteHandle();

	private OnCompeleteHandle _onCompeleteHandle;

	public enum State
	{
		Loading,
		Compelete
	}

	private State pointState;

	public LoadingPoint()
	{
		_onCompeleteHandle = null;
		pointState = State.Loading;
	}

	public bool IsCompelete
	{
		get { return pointState == State.Compelete; }
	}

	/// <summary>
	/// Marks the point done and stores the handle for later, when the dialog invokes all handles,
	/// rather than calling it now. A second call replaces the stored handle.
	/// </summary>
	public void CompeletePoint(OnCompeleteHandle handle = null)
	{
		pointState = State.Compelete;
		_onCompeleteHandle = handle;
	}

	public void InvokeCompeleteHandle()
	{
		if (_onCompeleteHandle != null)
		{
			_onCompeleteHandle();
		}
	}
}
