/*
 * Turns a single ImgLight child on or off for one level cell. Init must run before SetCom, because
 * SetCom uses the object that Init finds.
 */
using UnityEngine;

public class LevelLatticeItem : BaseComponet 
{
    private GameObject _objLight;
	
	public LevelLatticeItem(UIComType type, Transform father) : base(type, father)
	{
        
	}

    public override void Init()
    {
        base.Init();
        _objLight = ComTran.Find("ImgLight").gameObject;
    }

    public void SetCom(bool _isLight)
    {
        if (_isLight)
        {
            _objLight.SetActive(true);
        }
        else
        {
            _objLight.SetActive(false);
        }
    }
    public override void Recycle()
    {
        base.Recycle();	
	}
}
