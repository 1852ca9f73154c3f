using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lets plain classes hook a point of an Animation's clip. The loader sits on the Animation's
/// object, adds clip events that call back into it, and runs the handler each one stands for.
/// </summary>
public class AnimationEventLoader : MonoBehaviour
{
    public delegate void AnimEventHandle();

    private const string EVENT_FUNCTION_NAME = "OnAnimationEvent";

    /// <summary>
    /// 事件的intParameter是这里的下标
    /// </summary>
    private List<AnimEventHandle> _listHandle = new List<AnimEventHandle>();
    private List<AnimationClip> _listClip = new List<AnimationClip>();

    /// <summary>
    /// 一个Animation物体上只有一个loader，再次绑定返回同一个
    /// </summary>
    public static AnimationEventLoader BuildBind(Animation anim)
    {
        AnimationEventLoader loader = anim.GetComponent<AnimationEventLoader>();
        if (loader == null)
        {
            loader = anim.gameObject.AddComponent<AnimationEventLoader>();
        }
        return loader;
    }

    /// <summary>
    /// normalizedTime是clip长度的比例，0为开始，1为结束
    /// </summary>
    public void AddAnimationEvent(AnimationClip clip, float normalizedTime, AnimEventHandle handle)
    {
        AnimationEvent animEvent = new AnimationEvent();
        animEvent.functionName = EVENT_FUNCTION_NAME;
        animEvent.time = normalizedTime * clip.length;
        animEvent.intParameter = _listHandle.Count;
        _listHandle.Add(handle);
        clip.AddEvent(animEvent);
        if (!_listClip.Contains(clip))
        {
            _listClip.Add(clip);
        }
    }

    public void ClearAnimationEvent(AnimationClip clip)
    {
        clip.events = new AnimationEvent[0];
    }

    /// <summary>
    /// 清除通过本loader加过事件的所有clip上的事件
    /// </summary>
    public void ClearAllAnimationEvent()
    {
        foreach (AnimationClip clip in _listClip)
        {
            ClearAnimationEvent(clip);
        }
    }

    private void OnAnimationEvent(int index)
    {
        _listHandle[index]();
    }
}
