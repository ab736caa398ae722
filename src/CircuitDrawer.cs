/*
 * Turns the parent's spline into flat ribbon meshes: it samples the spline into short strips,
 * offsets each sample sideways by LineSize, and tags strips whose direction turns more than
 * AngleTollerance as curves. Draw builds each strip as a temporary object, merges straight strips
 * into a child _m1 with the first material and curved strips into _m2 with the second, then
 * deletes the temporaries. DrawLight instead leaves every strip as its own child. Both start by
 * deleting all children, so each call rebuilds from scratch. Start initialises the spline and
 * draws, unless OnStartEvent is set, in which case that handler runs instead.
 */
using System;
using IxvoZo;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Also runs in edit mode; Draw removes temporary strip objects with DestroyImmediate whenever
/// running in the editor, where deferred Destroy is not allowed outside play mode.
/// </summary>
[ExecuteInEditMode]
public class CircuitDrawer : MonoBehaviour
{
    private SplineObject _spline;

    /// <summary>
    /// Degrees between a strip's start and end directions above which the strip counts as a curve.
    /// </summary>
    [SerializeField]
    private float _angleTollerance = 30F;

    [SerializeField]
    private float _lineSize = 0.5F;

    [SerializeField]
    private MeshFilter _mFilter;

    [SerializeField]
    private MeshFilter _mFilter1;

    [SerializeField]
    private MeshRenderer _mRender;

    [SerializeField]
    private MeshRenderer _mRender1;

    private Mesh _mMesh;
    private Mesh _mMesh1;

    [SerializeField]
    private Material _material;

    [SerializeField]
    private Material _material1;

    /// <summary>
    /// Number of strips produced by the last Draw or DrawLight.
    /// </summary>
    private int _subMesh;

    /// <summary>
    /// When set, Start calls this instead of Draw, leaving the drawing to the handler.
    /// </summary>
    public Action OnStartEvent;
    public event Action<CircuitDrawer> OnAfterDraw;
    public event Action<CircuitDrawer> OnBeforeDraw;

    public float AngleTollerance
    {
        get
        {
            return this._angleTollerance;
        }
        set
        {
            this._angleTollerance = value;
        }
    }

    public float LineSize
    {
        get
        {
            return this._lineSize;
        }
        set
        {
            this._lineSize = value;
        }
    }

    public int SubSet
    {
        get
        {
            return this._subMesh;
        }
        set
        {
            this._subMesh = value;
        }
    }

    /// <summary>
    /// The drawer must be a direct child of the SplineObject it renders; Awake, OnEnable and Start
    /// all fetch that spline from the parent.
    /// </summary>
    private void Awake()
    {
        this._spline = base.transform.parent.GetComponent<SplineObject>();
    }

    private void OnEnable()
    {
        this._spline = base.transform.parent.GetComponent<SplineObject>();
    }

    public void Start()
    {
        this._spline = base.transform.parent.GetComponent<SplineObject>();
        this._spline.Init();
        if (this.OnStartEvent == null)
        {
            this.Draw();
        }
        else
        {
            this.OnStartEvent();
        }
    }

    private void Update()
    {
    }

    /// <summary>
    /// Splits the spline parameter range into strips of 0.02, about 50 in all, each sampled every
    /// 0.001 from one step before its start, so a strip begins at the previous strip's last sample
    /// and neighbours share an edge. Each sample adds a left and a right vertex, and v grows by
    /// 0.001/0.02 = 0.05 per sample, so the texture runs from 0 to about 1 along every strip.
    /// </summary>
    private List<SplineMeshData> _GenerateMeshes()
    {
        Utils.DestroyImmediateAllChildren(base.transform);
        float sampleStep = 0.001f;
        float stripLength = 0.02f;
        var strips = new List<SplineMeshData>();
        for (float stripStart = 0f; stripStart <= 1f; stripStart += stripLength)
        {
            var vertices = new List<Vector3>();
            var uvs = new List<Vector2>();

            // Vertices list

            float v = 0f;
            for (float t = stripStart - sampleStep; t < stripStart + stripLength; t += sampleStep)
            {

                Vector3 mappedPoint = this._spline.GetMappedPoint(t);
                // The derivative is turned 90 degrees in the XY plane, (x,y) to (-y,x) with z
                // kept, to give the sideways offset; the strip is therefore 2 × LineSize wide.
                Vector3 side = this._spline.GetMappedDerivative(t);
                side.Normalize();
                side.Set(-side.y, side.x, side.z);
                Vector3 left = mappedPoint + side * this._lineSize;
                Vector3 right = mappedPoint - side * this._lineSize;
                vertices.Add(left);
                vertices.Add(right);
                uvs.Add(new Vector2(0f, v));
                uvs.Add(new Vector2(1f, v));
                v += sampleStep / stripLength;
            }
            SplineMeshType type = SplineMeshType.NORMAL;
            // Compares directions at the strip's two ends: with tolerance 30, a strip that turns
            // 45 degrees becomes CURVE.
            Vector3 normalized1 = this._spline.GetMappedDirection(stripStart).normalized;
            Vector3 normalized2 = this._spline.GetMappedDirection(stripStart + stripLength).normalized;
            if (Vector3.Angle(normalized1, normalized2) > this._angleTollerance)
            {
                type = SplineMeshType.CURVE;
            }
            strips.Add(new SplineMeshData(vertices, uvs, type));
        }
        return strips;
    }

    /// <summary>
    /// Builds a triangle strip over vertices ordered left, right, left, right: even i gives (i,
    /// i+2, i+1) and odd i gives (i, i+1, i+2), which keeps the winding consistent, and the loop
    /// stops at Count - 2 so i+2 stays in range. Example: 6 vertices yield triangles 0-2-1, 1-2-3,
    /// 2-4-3 and 3-4-5.
    /// </summary>
    private MeshFilter _GenMesh(List<Vector3> verts, List<Vector2> uvs, Material mat)
    {
        var triangles = new List<int>();
        int i = 0;
        while (i < verts.Count)
        {
            if (i % 2 == 0)
            {
                triangles.Add(i);
                triangles.Add(i + 2);
                triangles.Add(i + 1);
            }
            else
            {
                triangles.Add(i);
                triangles.Add(i + 1);
                triangles.Add(i + 2);
            }
            i++;
            if (i == verts.Count - 2)
            {
                break;
            }
        }
        var stripObject = new GameObject();
        stripObject.transform.SetParent(base.transform, false);
        stripObject.name = "_mX";
        var meshFilter = stripObject.AddComponent<MeshFilter>();
        var meshRenderer = stripObject.AddComponent<MeshRenderer>();
        Mesh mesh = new Mesh();
        mesh.vertices = verts.ToArray();
        mesh.uv = uvs.ToArray();
        mesh.triangles = triangles.ToArray();
        // The material changes go through sharedMaterial, so they alter the material asset itself
        // for every renderer that uses it.
        if (mat != null)
        {
            meshRenderer.sharedMaterial = mat;
            if (meshRenderer.sharedMaterial.mainTexture != null)
            {
                meshRenderer.sharedMaterial.mainTexture.wrapMode = TextureWrapMode.Repeat;
            }
            meshRenderer.sharedMaterial.color = Color.white;
        }
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        mesh.Optimize();
        meshFilter.mesh = mesh;
        return meshFilter;
    }

    /// <summary>
    /// Draws circuit
    /// </summary>
    public void Draw()
    {
        if (this.OnBeforeDraw != null)
        {
            this.OnBeforeDraw(this);
        }
        // Strips are split by type, and each list is built into temporary meshes collected for
        // CombineMeshes, with transforms relative to this drawer so the merged mesh lands where
        // the strips were.
        var arg_19_0 = this._GenerateMeshes();

        // Records the total strip count, curved and straight together.
        this._subMesh = arg_19_0.Count;
        var normalD = arg_19_0.FindAll((SplineMeshData x) => x.Type == SplineMeshType.NORMAL);
        var curveD = arg_19_0.FindAll((SplineMeshData x) => x.Type == SplineMeshType.CURVE);



        var combine0 = new CombineInstance[normalD.Count];
        var combine1 = new CombineInstance[curveD.Count];
        for (int i = 0; i < normalD.Count; i++)
        {
            var mat = (normalD[i].Type == SplineMeshType.CURVE)
                             ? this._material1
                             : this._material;
            var mesh = _GenMesh(normalD[i].Vertices, normalD[i].UVs, mat);
            combine0[i].mesh = mesh.sharedMesh;
            combine0[i].transform = base.transform.worldToLocalMatrix * mesh.transform.localToWorldMatrix;


            if (Application.isEditor)
            {
                DestroyImmediate(mesh.gameObject);
            }
            else
            {
                Destroy(mesh.gameObject);
            }
        }

        for (int i = 0; i < curveD.Count; i++)
        {
            var mat = (curveD[i].Type == SplineMeshType.CURVE)
                            ? this._material1
                            : this._material;
            var mesh = _GenMesh(curveD[i].Vertices, curveD[i].UVs, mat);
            combine1[i].mesh = mesh.sharedMesh;
            combine1[i].transform = base.transform.worldToLocalMatrix * mesh.transform.localToWorldMatrix;
            if (Application.isEditor)
            {
                DestroyImmediate(mesh.gameObject);
            }
            else
            {
                Destroy(mesh.gameObject);
            }
        }


        // Two merged children follow: _m1 holds straight strips with _material and _m2 holds
        // curved ones with _material1, and neither casts shadows. Both materials need a main
        // texture, whose wrap mode is set to Repeat so the per-strip 0-to-1 v coordinates tile.
        var n = new GameObject();
        n.transform.SetParent(base.transform, false);
        n.name = "_m1";
        this._mFilter = n.AddComponent<MeshFilter>();
        this._mRender = n.AddComponent<MeshRenderer>();
        this._mRender.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        Mesh m = new Mesh();
        m.CombineMeshes(combine0);
        m.RecalculateBounds();
        m.RecalculateNormals();
        m.Optimize();


        this._mRender.sharedMaterial = this._material;
        this._mRender.sharedMaterial.mainTexture.wrapMode = TextureWrapMode.Repeat;
        this._mRender.sharedMaterial.color = Color.white;
        this._mFilter.mesh = m;

        n = new GameObject();
        n.transform.SetParent(base.transform, false);
        n.name = "_m2";
        this._mFilter1 = n.AddComponent<MeshFilter>();
        this._mRender1 = n.AddComponent<MeshRenderer>();
        this._mRender1.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        Mesh m1 = new Mesh();
        m1.CombineMeshes(combine1);
        m1.RecalculateBounds();
        m1.RecalculateNormals();
        m1.Optimize();


        this._mRender1.sharedMaterial = this._material1;
        this._mRender1.sharedMaterial.mainTexture.wrapMode = TextureWrapMode.Repeat;
        this._mRender1.sharedMaterial.color = Color.white;
        this._mFilter1.mesh = m1;

        // Listeners such as CircuitSpline reapply orientation here, once the meshes exist.
        if (this.OnAfterDraw != null)
        {
            this.OnAfterDraw(this);
        }
    }

    /// <summary>
    /// Lighter variant: each strip stays a separate _mX child sharing one new Standard material,
    /// with no merging and no draw events.
    /// </summary>
    public void DrawLight()
    {
        List<SplineMeshData> list = this._GenerateMeshes();
        Material mat = new Material (Shader.Find ("Standard"));
        this._subMesh = list.Count;
        for (int i = 0; i < list.Count; i++)
        {
            MeshFilter meshFilter = this._GenMesh(list[i].Vertices, list[i].UVs, mat);
        }

    }

    public enum SplineMeshType
    {
        NORMAL,
        CURVE
    }

    /// <summary>
    /// One strip's vertex pairs and UVs, plus whether it counts as a curve.
    /// </summary>
    private struct SplineMeshData
    {
        public List<Vector3> Vertices;
        public List<Vector2> UVs;
        public SplineMeshType Type;
        public SplineMeshData(List<Vector3> v, List<Vector2> u, SplineMeshType t)
        {
            this.Vertices = v;
            this.UVs = u;
            this.Type = t;
        }
    }
}
