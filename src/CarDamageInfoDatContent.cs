using UnityEngine;

/// <summary>
/// A vehicle's dented body: the vertices of each of its damageable meshes, as recorded and restored.
/// </summary>
public class CarDamageInfoDatContent
{
    public Vector3[][] MeshsVertices;

    public CarDamageInfoDatContent(Vector3[][] meshsVertices)
    {
        MeshsVertices = meshsVertices;
    }
}
