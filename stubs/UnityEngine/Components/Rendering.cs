// Stand-in for UnityEngine.Renderer, MeshRenderer, SpriteRenderer, MeshFilter, Mesh, CombineInstance and UnityEngine.Rendering.ShadowCastingMode (Unity engine), written from the game's calls.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1
    }
}

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_Material;
        [SerializeField] private ShadowCastingMode m_CastShadows = ShadowCastingMode.On;
        [System.NonSerialized] private bool ownMaterial;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Material; }
            set { m_Material = value; ownMaterial = false; }
        }

        // The renderer's own copy of its shared material, made on first use (a blank material
        // when it has none).
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    m_Material = m_Material != null ? new Material(m_Material) : new Material((Shader)null);
                    ownMaterial = true;
                }
                return m_Material;
            }
            set { sharedMaterial = value; }
        }

        public ShadowCastingMode shadowCastingMode
        {
            get { return m_CastShadows; }
            set { m_CastShadows = value; }
        }

        // World-space box around the mesh of the MeshFilter beside it (a point at the object's
        // position without one).
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                Mesh mesh = filter != null ? filter.sharedMesh : null;
                if (mesh == null)
                    return new Bounds(transform.position, Vector3.zero);
                return Mesh.WorldBounds(mesh.bounds, transform.localToWorldMatrix);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }

        public Mesh mesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    // Vertices, uvs and triangles in memory; bounds from RecalculateBounds.
    public sealed class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private Vector2[] _uv = new Vector2[0];
        private int[] _triangles = new int[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])_vertices.Clone(); }
            set { _vertices = (Vector3[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])_uv.Clone(); }
            set { _uv = (Vector2[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])_triangles.Clone(); }
            set { _triangles = (int[])value.Clone(); }
        }

        internal Bounds bounds { get; private set; }

        public void RecalculateBounds()
        {
            if (_vertices.Length == 0)
            {
                bounds = new Bounds();
                return;
            }
            Bounds b = new Bounds(_vertices[0], Vector3.zero);
            foreach (Vector3 v in _vertices)
                b.Encapsulate(v);
            bounds = b;
        }

        // Nothing here shades the mesh, so normals are not kept.
        public void RecalculateNormals()
        {
        }

        // Reordering for the GPU leaves the mesh's content as it is.
        public void Optimize()
        {
        }

        // One mesh from all parts, each part's vertices moved by its matrix.
        public void CombineMeshes(CombineInstance[] combine)
        {
            List<Vector3> verts = new List<Vector3>();
            List<Vector2> uvs = new List<Vector2>();
            List<int> tris = new List<int>();
            foreach (CombineInstance part in combine)
            {
                if (part.mesh == null)
                    continue;
                int offset = verts.Count;
                foreach (Vector3 v in part.mesh._vertices)
                    verts.Add(part.transform.MultiplyPoint3x4(v));
                uvs.AddRange(part.mesh._uv);
                foreach (int t in part.mesh._triangles)
                    tris.Add(t + offset);
            }
            _vertices = verts.ToArray();
            _uv = uvs.ToArray();
            _triangles = tris.ToArray();
        }

        // The axis-aligned box around a local box's eight corners moved by a matrix.
        internal static Bounds WorldBounds(Bounds local, Matrix4x4 toWorld)
        {
            Vector3 min = local.min, max = local.max;
            Bounds b = new Bounds(toWorld.MultiplyPoint3x4(min), Vector3.zero);
            for (int i = 1; i < 8; i++)
                b.Encapsulate(toWorld.MultiplyPoint3x4(new Vector3(
                    (i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z)));
            return b;
        }
    }
}
