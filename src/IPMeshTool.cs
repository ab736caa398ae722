/*
 * Builds flat meshes from a list of Bezier splines and a parallel list of materials, and saves or
 * restores that setup as a string-keyed dictionary. GenerateMeshFromBezier samples each spline,
 * passes the points and Vector3.up to Triangulator, and puts the mesh on the spline's own
 * GameObject. FromDictionary creates a child BezierSpline per stored entry and loads materials
 * from Resources by name, so meshes can be regenerated afterwards.
 */
using IxvoZo;
using System;
using System.Collections.Generic;
using UnityEngine;

public class IPMeshTool : MonoBehaviour
{
	[SerializeField]
	public int freq = 100;

	[SerializeField]
	public bool lockX;
	[SerializeField]
	public bool lockY;
	[SerializeField]
	public bool lockZ;

	[SerializeField]
	private Vector3 freezePoint = Vector3.zero;

	public int Freq
	{
		get { return freq; }

		set
		{
			freq = value;
			// Setting the field directly, as FromDictionary does, skips this push of the frequency
			// to every spline.
			foreach (var bar in _beziers) bar.Frequency = freq;
		}
	}

	public Vector3 FreezePoint
	{
		get { return freezePoint; }

		set
		{
			freezePoint = value; 
		}
	}

    [SerializeField]
	public List<BezierSpline> _beziers = new List<BezierSpline>();

    public List<Material> _materials = new List<Material>();

    public Material defaultMaterial;

    void Awake()
    {
		Init();
	}

	void Init()
	{
		// Unity applies serialized values before Awake, so this discards any splines or materials
		// assigned in the Inspector.
		_beziers = new List<BezierSpline>();
		_materials = new List<Material>();
	}

    void Start()
    {

    }

    void Update()
    {

    }

    public void GenerateAllMeshes()
    {
		// Material i goes with spline i, so _materials needs at least as many entries as _beziers
		// or indexing throws.
		for(int i = 0; i < _beziers.Count; i++)
		{
            GenerateMeshFromBezier(_beziers[i], _materials[i]);            
		}
    }

	public void GenerateMeshFromBezier(BezierSpline _b, Material m)
	{
		List<Vector3> _points = _GetPoints(_b);

		var mesh = new Mesh();
		mesh.vertices = _points.ToArray();

		Triangulator _t = new Triangulator();
		_t.initTriangulator(_points, Vector3.up);

		var indices = _t.Triangulate(0);
		mesh.triangles = indices;

		// Existing components are reused, so regenerating a spline replaces its mesh instead of
		// stacking components.
		MeshFilter meshFilter = _b.GetComponent<MeshFilter>();
		if (meshFilter == null) meshFilter = _b.gameObject.AddComponent<MeshFilter>();

		MeshRenderer meshRenderer = _b.GetComponent<MeshRenderer>();
		if (meshRenderer == null) meshRenderer = _b.gameObject.AddComponent<MeshRenderer>();

		meshFilter.sharedMesh = mesh;
		// Bounds and normals are recomputed only after vertices and triangles are set, because
		// both derive from them.
		meshFilter.sharedMesh.RecalculateBounds();
		meshFilter.sharedMesh.RecalculateNormals();

		meshRenderer.material = m;
        meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
    }


	List<Vector3> _GetPoints(BezierSpline _b)
	{
		List<Vector3> _points = new List<Vector3>();

		Vector3 p = _b.GetPoint(0f);
        _points.Add(p);

		// The parameter runs from 0 to 1 inclusive: freq 100 gives t = 0, 0.01, …, 1.0, which is
		// 101 points; freq 0 skips the loop and leaves only the start point.
		for (int i = 1; i <= freq; i++)
		{
			var ppoint = _b.GetPoint((float)i / (float)freq);

			_points.Add(ppoint);
		}
		return _points;
	}

	public Dictionary<string, object> ToDictionary()
	{
        Dictionary<string, object> d = new Dictionary<string, object>();
		d.Add("freq", freq);

		d.Add("lockX", lockX);
		d.Add("lockY", lockY);
		d.Add("lockZ", lockZ);

        // Vector3 is stored as a JSON string; FromDictionary parses it back with JsonUtility.
        d.Add("freezePoint", JsonUtility.ToJson(freezePoint));

		List<Dictionary<string, object>> _b = new List<Dictionary<string, object>>();
		foreach (var bar in _beziers) _b.Add(bar.ToDictionary());
		d.Add("_beziers", _b);

		List<string> _m = new List<string>();
		// Only names are kept, so restoring works only for materials found under
		// Resources/TerrainMaterials with the same name.
		foreach (var mat in _materials) _m.Add(mat.name);
		d.Add("_materials", _m);

		return d;
	}

    public void FromDictionary(Dictionary<string, object> data)
    {
		// freq, _beziers and _materials must be present; lockY and lockZ are read only when lockX
		// exists, and a missing freezePoint resets to zero.
		freq = Convert.ToInt32(data["freq"]);

		if (data.ContainsKey("lockX"))
		{
			lockX = Convert.ToBoolean(data["lockX"]);
			lockY = Convert.ToBoolean(data["lockY"]);
			lockZ = Convert.ToBoolean(data["lockZ"]);
		}

		if (data.ContainsKey("freezePoint"))
		{
			freezePoint = JsonUtility.FromJson<Vector3>(Convert.ToString(data["freezePoint"]));
		}
		else
		{
			freezePoint = Vector3.zero;
		}


		_beziers = new List<BezierSpline>();
		var _b = (List<object>)data["_beziers"];
		foreach (var bar in _b) _beziers.Add(_AddNewMesh((Dictionary<string, object>)bar));

		_materials = new List<Material>();
		var _m = (List<object>)data["_materials"];
		foreach (string label in _m)
		{
			var matt = Resources.Load<Material>("TerrainMaterials/" + label);
			// A name with no matching asset yields null, which is still added so indices stay
			// aligned with _beziers.
			_materials.Add(matt);
		}
		defaultMaterial = Resources.Load<Material>("TerrainMaterials/NeutralTerrainMat");
	}

	BezierSpline _AddNewMesh(Dictionary<string, object> data)
	{
		var _newBez = new GameObject();
		_newBez.transform.SetParent(transform, false);

		// _beziers was just reset and grows after each call, so children are named GenMesh0,
		// GenMesh1 and so on in load order.
		_newBez.name = "GenMesh" + _beziers.Count;
		var bez = _newBez.AddComponent<BezierSpline>();
		bez.FromDictionary(data);

		return bez;
	}
}
