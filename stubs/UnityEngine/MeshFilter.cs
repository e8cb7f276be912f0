// Stand-in for Unity's UnityEngine.MeshFilter: the mesh shown by the MeshRenderer beside it.
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        [SerializeField]
        private Mesh m_Mesh;

        // Unity copies a shared mesh on first read of mesh; placeholder meshes are never changed, so both
        // name the same mesh here.
        public Mesh mesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }
    }
}
