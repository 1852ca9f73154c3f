// Stand-in for the EVP vehicle-physics package: VehicleDamage (mesh deformation bookkeeping).
using UnityEngine;

namespace EVP
{
    /// <summary>
    /// Keeps the original vertices of the deformable meshes; QuickRepair restores them at once.
    /// </summary>
    public class VehicleDamage : MonoBehaviour
    {
        public MeshFilter[] meshes = new MeshFilter[0];

        private Vector3[][] _originalVertices;

        private void Awake()
        {
            _originalVertices = new Vector3[meshes.Length][];
            for (int i = 0; i < meshes.Length; i++)
            {
                _originalVertices[i] = meshes[i].mesh.vertices;
            }
        }

        public void QuickRepair()
        {
            for (int i = 0; i < meshes.Length; i++)
            {
                meshes[i].mesh.vertices = _originalVertices[i];
            }
        }
    }
}
