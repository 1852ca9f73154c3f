/*
 * Wraps one pooled particle effect. Init reads the ParticleSystem on the same GameObject, sets
 * looping from config and leaves the effect stopped and inactive. Both play methods position the
 * effect, restore its scale, activate and start it, and mark it in use. While it is in use, Update
 * adds frame time to PlayTime and hands the effect back to FxControlManager once the system
 * reports stopped. Destroying the GameObject unregisters it from the manager's pool.
 */
using UnityEngine;

public class FxObject : MonoBehaviour
{
    public int ID
    {
        get { return _id;}
    }

    int _id;
    ParticleSystem _particleSystem;

    public ParticleSystem MainParticleSystem
    {
        get { return _particleSystem; }
    }

    bool _isInUse;

    public Transform Father
    {
        get { return _father; }
    }
    Transform _father;

    public float PlayTime
    {
        get
        {
            return _playTime;
        }

        set
        {
            _playTime = value;
        }
    }
    float _playTime;
    Vector3 _originalLocalScale;

    public bool IsPlaying
    {
        get { return _particleSystem.isPlaying; }
    }

    public bool IsInUse
    {
        get
        {
            return _isInUse;
        }

        set
        {
            _isInUse = value;
        }
    }

    public void Init(FxConfigContent fxConfigContent)
    {
        _id = fxConfigContent.Id;
        _particleSystem = transform.GetComponent<ParticleSystem>();
        var main = _particleSystem.main;
        main.loop = fxConfigContent.IsLoop;
        _particleSystem.Stop();
        _particleSystem.gameObject.SetActive(false);
        _playTime = 0;
        _originalLocalScale = transform.localScale;
    }

    void Update()
    {
        if (!_isInUse)
        {
            return;
        }
        // A looping effect only reaches this branch after Stop is called, so otherwise it stays in
        // use until the manager recycles it.
        if (_particleSystem.isStopped)
        {
            FxControlManager.Instance.RecycleFxObject(this);
        }
        _playTime += Time.deltaTime;
    }

    public void PlayInWorldPos(Vector3 pos)
    {
        transform.position = pos;
        // SetParent keeps world scale by changing localScale, so the scale captured in Init is put
        // back on every play.
        transform.localScale = _originalLocalScale;
        gameObject.SetActive(true);
        _particleSystem.Play();
        _isInUse = true;
    }

    public void PlayInLoaclPos(Transform father, Vector3 localPos)
    {
        transform.SetParent(father);
        transform.localPosition = localPos;
        transform.localScale = _originalLocalScale;
        gameObject.SetActive(true);
        _particleSystem.Play();
        _isInUse = true;
    }

    public void RecycleFxObject()
    {
        _particleSystem.Stop();
        gameObject.SetActive(false);
        IsInUse = false;
        PlayTime = 0;
    }

    private void OnDestroy()
    {
        FxControlManager.Instance.FxObjectBeenDestroy(this);
    }

    public void Stop()
    {
        _particleSystem.Stop();
    }

    public void Play()
    {
        _particleSystem.Play();
    }
}
