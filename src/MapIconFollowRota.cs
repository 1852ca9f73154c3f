/*
 * Copies the minimap manager's current icon rotation onto this object every late frame.
 */
using UnityEngine;

public class MapIconFollowRota : MonoBehaviour {

    void LateUpdate () {
        transform.rotation = BaseSinglton<MiniMapManager>.Instance.CurMiniMapIconRotation;
    }
}
