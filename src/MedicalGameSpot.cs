/*
 * Implements one arc-shaped target zone on the medical minigame dial. SetConfig stores a start
 * angle, an arc width and a colour type, then RefreshShow rotates and fills the image to match.
 * ShowTips recolours the zone to give a verdict and drops it to partial opacity, and Update fades
 * it back to full. CheckPointerIsCorrecct tests whether the pointer's angular span overlaps the
 * arc and whether the pressed type matches. BuildBind initialises only a freshly added component.
 */
using UnityEngine;
using UnityEngine.UI;
using PoolSystem;

//未选中颜色RGB：ecc000
//=          正确绿色RGB：50ce31 
//=          禁用 898989
public class MedicalGameSpot : MonoBehaviour {

    const float TIPS_LERP_TIME = 0.5f;
    const float HIDE_SPOT_ALPHA = 0.3f;

    public Image ImageSpot;
    //角度
    public float RangleAngle;
    public float StartAngle;

    public SpotType CurSpotType;
    public CanvasGroup CanvasGroup;

    public enum SpotTipsType
    {
        Correct,    //绿色
        Error,      //红色
        Disble      //灰色

    }

    public enum SpotType
    {
        Yellow,
        Blue,
    }

    [System.Serializable]
    public class SpotConfig
    {
        public float Angle;
        public float Range;

        public float RightMargin
        {
            get
            {
                return Angle + Range;
            }
        }

        public SpotType SpotType;

        public SpotConfig(float angle, float range, SpotType spotType)
        {
            Angle = angle;
            Range = range;
            SpotType = spotType;
        }
    }

    private static Color ColorBlue = new Color(49 / 255.0f, 206 / 255.0f, 180 / 255.0f);
    private static Color ColorYellow = new Color(238 / 255.0f, 192 / 255.0f, 0);
    private static Color ColorCorrect = new Color(80 / 255.0f, 206 / 255.0f, 49 / 255.0f);
    private static Color ColorError = new Color(1, 64 / 255.0f, 64 / 255.0f);
    private static Color ColorDisble = new Color(137 / 255.0f, 137 / 255.0f, 137 / 255.0f);

    /// <summary>
    /// 角度上限
    /// </summary>
    public float MaxAngle
    {
        get
        {
            return StartAngle + RangleAngle;
        }
    }

    /// <summary>
    /// 最小的角度
    /// </summary>
    public float MinAngle
    {
        get
        {
            return StartAngle;
        }
    }

    /// <summary>
    /// An existing component is returned without running Init again, so its Image and CanvasGroup
    /// references must already be set.
    /// </summary>
    public static MedicalGameSpot BuildBind(GameObject root)
    {
        MedicalGameSpot spot = root.GetComponent<MedicalGameSpot>();

        if (null == spot)
        {
            spot = root.AddComponent<MedicalGameSpot>();
            spot.Init();
        }

        return spot;
    }

    private void Init()
    {
        ImageSpot = transform.GetComponent<Image>();
        CanvasGroup = transform.GetComponent<CanvasGroup>();        
    }

    /// <summary>
    /// Rotating by minus StartAngle turns the image clockwise to where the arc begins. The fill
    /// fraction is the width over a full circle, so a 36 degree arc gives 0.1.
    /// </summary>
    void RefreshShow()
    {               
        switch(CurSpotType)
        {
            case SpotType.Blue:
                ImageSpot.color = ColorBlue;
                break;
            case SpotType.Yellow:
                ImageSpot.color  = ColorYellow;
                break;
        }
        transform.localEulerAngles = new Vector3(0, 0, -StartAngle);
        ImageSpot.fillAmount = (RangleAngle / 360.0f);
    }

    public void SetConfig(float angle, float rangleAngle, SpotType spotType)
    {
        // A new config stops any running fade left from the previous round and shows the spot whole.
        _isOpenTips = false;        
        CanvasGroup.alpha = 1.0f;
        StartAngle = angle;
        RangleAngle = rangleAngle;
        CurSpotType = spotType;
        RefreshShow();
    }

    public void SetConfig(SpotConfig spotConfig)
    {
        SetConfig(spotConfig.Angle, spotConfig.Range, spotConfig.SpotType);
    }

    /// <summary>
    /// Only the colour is recoloured here; arc position and size are left untouched. Setting
    /// _isOpenTips starts the fade in Update from HIDE_SPOT_ALPHA, with the timer reset to zero.
    /// </summary>
    public void ShowTips(SpotTipsType tipsType)
    {
        switch (tipsType)
        {
            case SpotTipsType.Correct:
                ImageSpot.color = ColorCorrect;
                break;
            case SpotTipsType.Disble:
                ImageSpot.color = ColorDisble;
                break;
            case SpotTipsType.Error:
                ImageSpot.color = ColorError;
                break;
        }

        CanvasGroup.alpha = HIDE_SPOT_ALPHA;
        _tipsLerpTime = 0;
        _isOpenTips = true;
    }

    private bool _isOpenTips = false;
    private float _tipsLerpTime;


    /// <summary>
    /// Each frame lerps alpha from its current value toward 1 with t equal to elapsed time over
    /// TIPS_LERP_TIME. The fade therefore speeds up, and by 0.5 s t reaches 1 and alpha is exactly
    /// 1, which ends it.
    /// </summary>
    void Update()
    {
        if (!_isOpenTips)
        {
            return;
        }
        _tipsLerpTime += Time.deltaTime;
        CanvasGroup.alpha = Mathf.Lerp(CanvasGroup.alpha, 1.0f, _tipsLerpTime / TIPS_LERP_TIME);

        if (CanvasGroup.alpha >= 1.0f)
        {
            _isOpenTips = false;
        }
    }

    /// <summary>
    /// Two angle ranges overlap when the pointer's right edge is at or past the arc start and its
    /// left edge is at or before the arc end. For an arc spanning 40 to 60, a pointer at 37 covers
    /// 33 to 41 and passes, while one at 30 covers 26 to 34 and fails. A wrong type fails even when
    /// the ranges overlap.
    /// </summary>
    public bool CheckPointerIsCorrecct(float pointerLeftAngle, float pointerRightAngle, SpotType spotType)
    {
        if (pointerRightAngle >= MinAngle && pointerLeftAngle <= MaxAngle && spotType == CurSpotType)
        {
            return true;
        }

        return false;        
    }

    public static SpotType RandomSpotType()
    {
        // The integer overload excludes its upper bound, so it returns 0 or 1 and each type has
        // equal odds.
        switch (Random.Range(0, 2))
        {
            case 0:
                return SpotType.Yellow;                
            case 1:
                return SpotType.Blue;                
        }
        return SpotType.Yellow;
    }
}
