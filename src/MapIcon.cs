/*
 * Keeps the minimap manager's icon set in step with this object, registering on enable and
 * removing on disable and destroy.
 */
using UnityEngine;

public class MapIcon : MonoBehaviour {

    public MapIconType IconType;

    private void OnEnable()
    {
        BaseSinglton<MiniMapManager>.Instance.RegisterMapIcon(this);
    }

    private void OnDisable()
    {
        BaseSinglton<MiniMapManager>.Instance.RemoveMapIcon(this);
    }

    private void OnDestroy()
    {
        BaseSinglton<MiniMapManager>.Instance.RemoveMapIcon(this);
    }
}
