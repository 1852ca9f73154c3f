/*
 * Manages two effects on a vehicle, exhaust and damage. Each is created through FxControlManager
 * the first time it is played, at its anchor transform, and cached. Later Play calls replay the
 * cached FxObject, and Stop calls pause it. Stop is ignored until the matching effect has been
 * created once.
 */
using UnityEngine;

public class VehicleEffect : MonoBehaviour
{
    public Transform TailGasPos;
    public Transform BrokenEffectPos;
    
    private FxObject _tailGasFxObj;
    private FxObject _brokenFxObj;
    private TestEffectBroken _effectBroken;
    //尾气特效
    public void PlayTailGas()
    {
        if (_tailGasFxObj == null)
        {
            // Created at the TailGasPos anchor with a zero vector, and its local rotation is
            // zeroed so it follows the anchor's orientation.
            _tailGasFxObj = FxControlManager.Instance.PlayFx(1002001, TailGasPos, Vector3.zero);
            _tailGasFxObj.transform.localEulerAngles = Vector3.zero;
        }
        else
        {
            _tailGasFxObj.Play();
        }
    }
    public void StopTailGas()
    {
        if (_tailGasFxObj != null)
        {
            _tailGasFxObj.Stop();
        }
    }
    //破碎特效
    public void PlayBrokenEffect(float percent)
    {
        if (_brokenFxObj == null)
        {
            _brokenFxObj = FxControlManager.Instance.PlayFx(1002005, BrokenEffectPos, Vector3.zero);
            // The TestEffectBroken binding is made once and cached with the effect, so later calls
            // only update the degree with the new percent.
            _effectBroken = TestEffectBroken.BuildBind(_brokenFxObj.gameObject);
            _effectBroken.SetBrokenEffectDegree(percent);
            _brokenFxObj.transform.localEulerAngles = Vector3.zero;
        }
        else
        {
            // Replays the cached effect and then applies the new percent; the binding from the
            // first call is reused.
            _brokenFxObj.Play();
            _effectBroken.SetBrokenEffectDegree(percent);
        }
    }
    public void StopBrokenEffect()
    {
        if (_brokenFxObj != null)
        {
            _brokenFxObj.Stop();
        }
    }
    //初始自动获取组件
    [ContextMenu("自动获取组件")]
    private void InitSetCom()
    {
        // Transform.Find with a plain name searches only direct children, so both anchors must be
        // immediate children with exactly these names.
        TailGasPos = transform.Find("TailGasPos");
        BrokenEffectPos = transform.Find("BrokenEffectPos");
    }
}
