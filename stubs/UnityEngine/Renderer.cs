// Stand-in for Unity's UnityEngine.Renderer and MeshRenderer: enabled, the shared material and the renderer's own
// copy (made on first read of material), and world bounds from the MeshFilter's mesh (a unit cube without one)
// and the transform. Draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        [SerializeField]
        private Material[] m_Materials = new Material[0];

        // The copy this renderer made on the first read of material (Unity's instanced material); kept with the
        // id of the renderer that made it, so a copy made by Instantiate makes its own.
        private Material instanceMaterial;
        private int instanceMaterialOwnerId;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                // A new array each time: a copy made by Instantiate may share the old one.
                Material[] slots = m_Materials.Length == 0 ? new Material[1] : (Material[])m_Materials.Clone();
                slots[0] = value;
                m_Materials = slots;
            }
        }

        // Unity: reading material gives this renderer its own copy of the shared material (a blank one when
        // there is none), which then is its shared material too.
        public Material material
        {
            get
            {
                if (instanceMaterial == null || instanceMaterialOwnerId != GetInstanceID() || sharedMaterial != instanceMaterial)
                {
                    Material source = sharedMaterial;
                    instanceMaterial = source != null ? new Material(source) : new Material();
                    instanceMaterial.name = (source != null ? source.name : "Default-Material") + " (Instance)";
                    instanceMaterialOwnerId = GetInstanceID();
                    sharedMaterial = instanceMaterial;
                }
                return instanceMaterial;
            }
            set { sharedMaterial = value; }
        }

        // World axis-aligned box around the local bounds moved by the transform.
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds();
                Vector3 min = local.min;
                Vector3 max = local.max;
                Bounds world = new Bounds(transform.TransformPoint(min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z);
                    world.Encapsulate(transform.TransformPoint(corner));
                }
                return world;
            }
        }

        internal virtual Bounds LocalBounds()
        {
            return new Bounds(Vector3.zero, Vector3.one);
        }
    }

    public class MeshRenderer : Renderer
    {
        internal override Bounds LocalBounds()
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            Mesh mesh = filter != null ? filter.sharedMesh : null;
            return mesh != null ? mesh.bounds : base.LocalBounds();
        }
    }
}
