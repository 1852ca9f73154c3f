/*
 * Scales a smoke object with a damage degree; BuildBind reuses the component or adds one.
 */
using UnityEngine;

/// <summary>
/// 车辆损坏冒烟特效的程度：程度 0..1 决定烟的大小
/// </summary>
public class TestEffectBroken : MonoBehaviour
{
    private const float MIN_SCALE = 0.3f;

    public float Degree;

    public static TestEffectBroken BuildBind(GameObject go)
    {
        TestEffectBroken effect = go.GetComponent<TestEffectBroken>();
        if (effect != null)
        {
            return effect;
        }
        return go.AddComponent<TestEffectBroken>();
    }

    public void SetBrokenEffectDegree(float degree)
    {
        Degree = degree;
        // Mathf.Lerp clamps degree to 0..1: 0 gives 0.3, 0.5 gives 0.65, 1 or more gives full
        // size; Degree keeps the raw value.
        transform.localScale = Vector3.one * Mathf.Lerp(MIN_SCALE, 1f, degree);
    }
}
