/*
 * Stores the map size; OrthoSize is half of it, so 200 gives 100.
 */
using UnityEngine;

public class MiniMap : MonoBehaviour {

    [Header("地图大小")]
    public float MapSize;

    public float OrthoSize
    {
        get
        {
            return MapSize * 0.5f;
        }
    }
}
