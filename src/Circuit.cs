/*
 * Builds and holds a race circuit made of two splines: the racing line under a child named Track
 * and the pit box under a child named Box, both cloned from the TrackTemplate prefab. The Load
 * methods read JSON from Resources, rebuild both children through Init, fill them with
 * FromDictionary and initialise them. They then run Configure, which adds trigger colliders and
 * measures where the box leaves and rejoins the track, and fire OnInitialized last. LoadAll also
 * reads circuit info and spawns environment objects over several frames. Generate builds a random
 * track and derives a box curve from its final control points.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using PrineFen.Circuit;

public class Circuit : IxvoZo.SceneSingleton<Circuit>
{
    /// <summary>
    /// Finds the child named Track on first access and caches it; Init refreshes this cache itself
    /// after rebuilding the children.
    /// </summary>
    public SplineObject Track
    {
        get
        {
            if (this.track == null)
            {
                this.track = base.transform.Find ("Track").GetComponent<SplineObject> ();
            }
            return this.track;
        }
    }
    /// <summary>
    /// Same lazy lookup as Track, for the child named Box.
    /// </summary>
    public SplineObject Box
    {
        get
        {
            if (this.box == null)
            {
                this.box = base.transform.Find ("Box").GetComponent<SplineObject> ();
            }
            return this.box;
        }
    }

    public string cname;
    /// <summary>
    /// Passed to the track drawer's LineSize, which offsets vertices that far to each side of the
    /// spline, so the default 5 gives a strip 10 units wide and boxSize 3 gives 6.
    /// </summary>
    public float trackSize = 5f;
    public float boxSize = 3f;

    private SplineObject track;
    private SplineObject box;

    /// <summary>
    /// Distance along the track, in the track's Length units, of the track point nearest the box's
    /// end; enterBoxProgress is the same for the box's start.
    /// </summary>
    public float exitBoxProgress;

    public float enterBoxProgress;

    /// <summary>
    /// True when the box exit lies before its entry along the track, meaning the box spans the
    /// track's start point.
    /// </summary>
    public bool boxWrapStart;

    /// <summary>
    /// Set only by Load(string), just before OnInitialized fires.
    /// </summary>
    public bool isInitialized;

    public PrineFen.Circuit.CircuitInfo info;

    public event Action OnInitialized;
    /// <summary>
    /// Removing before adding keeps one subscription per delegate even when called repeatedly;
    /// removing a delegate that was never added does nothing.
    /// </summary>
    public void AddOnInitializatedListener(Action listener)
    {
        this.OnInitialized -= listener;
        this.OnInitialized += listener;
    }

    public bool IsTopDown{
        get{
            return this.Track.TopDown;
        }
    }

    /// <summary>
    /// Clears every child, then clones the template twice, adding spline component T to Track and B
    /// to Box and sizing each drawer; the cached track and box are then set from the new objects,
    /// so Track and Box point at them.
    /// </summary>
    public void Init<T, B>() where T : SplineObject where B : SplineObject
    {
        IxvoZo.Utils.DestroyImmediateAllChildren (base.transform);
        GameObject trackObject = (GameObject)UnityEngine.Object.Instantiate (Resources.Load ("Prefabs/TrackTemplate"));
        trackObject.name = "Track";
        trackObject.transform.SetParent (base.transform, false);
        trackObject.AddComponent<T> ();
        trackObject.transform.GetComponentInChildren<CircuitDrawer>().LineSize = this.trackSize;
        // World heights 0.5 and 0.3 keep the box strip 0.2 units below the track.
        trackObject.transform.position = new Vector3 (0f, 0.5f, 0f);
        GameObject boxObject = (GameObject)UnityEngine.Object.Instantiate (Resources.Load ("Prefabs/TrackTemplate"));
        boxObject.name = "Box";
        boxObject.transform.SetParent (base.transform, false);
        boxObject.AddComponent<B> ();
        boxObject.transform.GetComponentInChildren<CircuitDrawer>().LineSize = this.boxSize;
        boxObject.transform.position = new Vector3 (0f, 0.3f, 0f);
        this.track = trackObject.GetComponent<T> ();
        this.box = boxObject.GetComponent<B>();
    }

    /// <summary>
    /// Runtime-type form of Init&lt;T,B&gt; for types read from a file; the casts at the end
    /// require both types to derive from SplineObject.
    /// </summary>
    public void Init(System.Type tt, System.Type bb)
    {
        IxvoZo.Utils.DestroyImmediateAllChildren (base.transform);
        GameObject trackObject = (GameObject)UnityEngine.Object.Instantiate (Resources.Load ("Prefabs/TrackTemplate"));
        trackObject.name = "Track";
        trackObject.transform.SetParent (base.transform, false);
        trackObject.AddComponent(tt);
        trackObject.transform.GetComponentInChildren<CircuitDrawer>().LineSize = this.trackSize;
        trackObject.transform.position = new Vector3 (0f, 0.5f, 0f);
        GameObject boxObject = (GameObject)UnityEngine.Object.Instantiate (Resources.Load ("Prefabs/TrackTemplate"));
        boxObject.name = "Box";
        boxObject.transform.SetParent (base.transform, false);
        boxObject.AddComponent(bb);
        boxObject.transform.GetComponentInChildren<CircuitDrawer>().LineSize = this.boxSize;
        boxObject.transform.position = new Vector3 (0f, 0.3f, 0f);
        this.track = (SplineObject)trackObject.GetComponent(tt);
        this.box = (SplineObject)boxObject.GetComponent(bb);
    }


    public void Load<T, B>(string n) where T : SplineObject where B : SplineObject
    {
        // The text is read before Init clears the children, so a missing resource throws here
        // while the previous circuit is still in place.
        string txt = (Resources.Load("TrackFiles/Managerial/" + n) as TextAsset).text;
        this.Init<T, B>();


        // The JSON root must hold track and box objects; each spline is filled before its Init
        // call.
        var dic = (Dictionary<string, object>)IPMiniJSON.Json.Deserialize(txt);
        this.Track.FromDictionary((Dictionary<string, object>)dic["track"]);
        this.Box.FromDictionary((Dictionary<string, object>)dic["box"]);
        this.Track.Init();
        this.Box.Init();
        this.cname = n;
        this.Configure();

        if (OnInitialized != null)
        {
            OnInitialized();
        }
    }

    /// <summary>
    /// Loads the circuit, then its info from TrackFiles/&lt;n&gt;Info (n = "Oval" reads
    /// TrackFiles/OvalInfo), then the environment object file named in that info.
    /// </summary>
    public void LoadAll(string n)
    {
        this.Load(n);
        TextAsset asset = Resources.Load<TextAsset>(string.Format("TrackFiles/{0}{1}", n, "Info"));
        var d = (Dictionary<string, object>)IPMiniJSON.Json.Deserialize(asset.text);
        info = new PrineFen.Circuit.CircuitInfo();
        info.FromDictionary(d);
        LoadEnvObj(info.circuitEnvObjFile);
    }

    public void Load(string n)
    {
        string txt = (Resources.Load("TrackFiles/" + n) as TextAsset).text;
        var dict = (Dictionary<string, object>)IPMiniJSON.Json.Deserialize(txt);
        // Each spline's _type entry names its component type, resolved with Type.GetType; a plain
        // BezierSpline is swapped for CircuitSpline, which adds the drawer orientation hook.
        System.Type tt = System.Type.GetType(System.Convert.ToString(((Dictionary<string, object>)dict["track"])["_type"]));
        System.Type bb = System.Type.GetType(System.Convert.ToString(((Dictionary<string, object>)dict["box"])["_type"]));
        if (tt == typeof(BezierSpline))
        {
            tt = typeof(CircuitSpline);
        }
        if (bb == typeof(BezierSpline))
        {
            bb = typeof(CircuitSpline);
        }
        this.Init(tt, bb);
        this.track.FromDictionary((Dictionary<string, object>)dict["track"]);
        this.box.FromDictionary((Dictionary<string, object>)dict["box"]);
        // The terrain generator child is filled and its meshes built before the splines are
        // initialised.
        if (dict.ContainsKey("terrain"))
        {
            // Adiciona o terreno e a estrada se tiver
            GameObject terrain;
            terrain = new GameObject();
            terrain.name = "TerrainGenerator";
            terrain.transform.SetParent(base.transform, false);
            var itm = terrain.AddComponent<IPMeshTool>();
            itm.FromDictionary((Dictionary<string, object>)dict["terrain"]);
            itm.GenerateAllMeshes();
        }


        this.track.Init();
        this.box.Init();
        this.cname = n;
        this.Configure();
        // Set before the event so listeners see the circuit as ready.
        this.isInitialized = true;
        if (OnInitialized != null)
        {
            OnInitialized();
        }
    }

    /// <summary>
    /// The EnvObj container is created even when no file is named, so it exists after every
    /// LoadAll.
    /// </summary>
    public void LoadEnvObj(string n) {
        GameObject o = new GameObject();
        o.name = "EnvObj";
        o.transform.SetParent(base.transform, false);
        if (!string.IsNullOrEmpty(n))
        {
            string txt = (UnityEngine.Resources.Load("TrackFiles/" + n) as TextAsset).text;
            // The file is a space-separated list; each token describes one environment object.
            string[] objS = txt.Split (new char[]{ ' ' });
            StartCoroutine (_LoadEnvObj (objS, o.transform));
        }
    }

    /// <summary>
    /// Builds one EnvironmentObject per token under the container, pausing until the end of the
    /// frame after every 50, so 120 tokens are made in batches of 50, 50 and 20.
    /// </summary>
    IEnumerator _LoadEnvObj (string[] objS, Transform container)
    {
        int nn = 0;// Controla o número de gerações de objetos por frame
        for (int i = 0; i < objS.Length; i++) {
            EnvironmentObject obj = new EnvironmentObject (objS [i], container);
            if (++nn >= 50) {
                nn = 0;
                yield return new WaitForEndOfFrame ();
            }
        }
        yield return null;
    }

    /// <summary>
    /// Builds a random track inside the given bounds, then shapes the box as a single curve between
    /// the track's control points seven and four from the end.
    /// </summary>
    public void Generate<T, B>(Vector3 center, float width, float height, float deep) where T : SplineObject where B : SplineObject
    {
        this.Init<T, B>();
        this.track.transform.localScale = new Vector3(1f, 1f, 1f);
        this.track.transform.localRotation = Quaternion.identity;
        this.track.GenerateRandom(center, width, height, deep);
        this.track.Init();
        this.box.transform.localScale = new Vector3(1f, 1f, 1f);
        // Handles sit half the chord length from each end, turned 30 degrees about Z in opposite
        // senses so both bulge to one side: with start (0,0,0) and end (10,0,0), dir1 is
        // (0.866,0.5,0), giving cp1 (4.33,2.5,0), and cp2 is (10,0,0) minus (0.866,-0.5,0)*5,
        // which is (5.67,2.5,0).
        Vector3 start = this.track.ControlPoints[this.track.ControlPointCount - 7];
        Vector3 end = this.track.ControlPoints[this.track.ControlPointCount - 4];
        Vector3 lastPatchPointDirection = end - start;
        Quaternion leftNP = Quaternion.AngleAxis(30f, Vector3.forward);
        Vector3 dir1 = leftNP * lastPatchPointDirection.normalized;
        Quaternion rightNP = Quaternion.AngleAxis(30f, Vector3.back);
        Vector3 dir2 = rightNP * lastPatchPointDirection.normalized;
        float mag = lastPatchPointDirection.magnitude;
        Vector3 cp1 = start + dir1 * mag / 2f;
        Vector3 cp2 = end + -dir2 * mag / 2f;
        // BezierSpline boxes get mirrored handles; other spline types use their own
        // SetInitialPoints.
        if (this.box is BezierSpline)
        {
            (this.box as BezierSpline).SetInitialPoints(start, cp1, cp2, end, BezierControlPointMode.Mirrored);
        }
        else
        {
            this.box.SetInitialPoints(start, cp1, cp2, end);
        }
        this.box.Init();
        this.cname = "Random";
        this.Configure();
        if (OnInitialized != null)
        {
            OnInitialized();
        }
    }

    /// <summary>
    /// Adds a BoxEntrance trigger at the box's start and a Start trigger at the track's start, each
    /// with a kinematic Rigidbody using continuous collision detection, then measures box entry and
    /// exit along the track; every caller runs it after both splines' Init.
    /// </summary>
    private void Configure()
    {

        //Auto collider
        Vector3 point = Box.GetMappedPoint(0f);
        GameObject boxEntrance = new GameObject();
        boxEntrance.name = "BoxEntrance";
        boxEntrance.transform.SetParent(this.box.transform, false);
        boxEntrance.transform.position = point;
        BoxCollider collider = boxEntrance.AddComponent<BoxCollider>();
        collider.size = new Vector3(30, 15f, 5f);
        collider.isTrigger = true;
        Rigidbody rigidbody = boxEntrance.AddComponent<Rigidbody>();
        rigidbody.isKinematic = true;
        rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;

        point = Track.GetMappedPoint(0f);
        GameObject boxExit = new GameObject();
        boxExit.name = "Start";
        boxExit.transform.SetParent(this.track.transform, false);
        boxExit.transform.position = point;
        collider = boxExit.AddComponent<BoxCollider>();
        collider.size = new Vector3(5f, 5f, 0.2f);
        collider.isTrigger = true;
        rigidbody = boxExit.AddComponent<Rigidbody>();
        rigidbody.isKinematic = true;
        rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;

        // For top-down tracks, the Start trigger's y and z are swapped after placement.
        if (track.TopDown )
            boxExit.transform.position = new Vector3(boxExit.transform.position.x, boxExit.transform.position.z, boxExit.transform.position.y);
    
        //Calculo do ponto em que a caixa sai na estrada

        CalculateBoxExitProgress();
        CalculateBoxEnterProgress();
        // Example: on a track of length 1000 with entry at 950 and exit at 30, 30 - 950 is
        // negative, so boxWrapStart is true.
        boxWrapStart = (exitBoxProgress - enterBoxProgress) < 0;
    }

    /// <summary>
    /// Samples the track in steps of 0.001 from 0 to 1 and keeps the parameter whose point is
    /// nearest the box's end by squared distance; that parameter is scaled by the track Length, so
    /// 0.25 on a length-800 track gives 200. The starting bound 999 means no sample farther than
    /// about 31.6 units can win, which leaves progress at 0.
    /// </summary>
    private void CalculateBoxExitProgress()
    {
        Vector3 exit = box.GetMappedPoint(1);
        float distance = 999;
        float progress = 0;
        for (float i = 0; i <= 1; i += 0.001f)
        {
            Vector3 mappedPoint = track.GetMappedPoint(i);
            float distanceToExit = (exit-mappedPoint).sqrMagnitude;
            if(distanceToExit < distance)
            {
                distance = distanceToExit;
                progress = i;
            }
        }

        exitBoxProgress = track.Length * progress;
    }

    /// <summary>
    /// Same search as CalculateBoxExitProgress, for the box's start point.
    /// </summary>
    private void CalculateBoxEnterProgress()
    {
        Vector3 enter = box.GetMappedPoint(0);
        float distance = 999;
        float progress = 0;
        for (float i = 0; i <= 1; i += 0.001f)
        {
            Vector3 mappedPoint = track.GetMappedPoint(i);
            float distanceToEnter= (enter-mappedPoint).sqrMagnitude;
            if (distanceToEnter < distance)
            {
                distance = distanceToEnter;
                progress = i;
            }
        }
        enterBoxProgress = track.Length * progress;
    }

    /// <summary>
    /// Control point 0 is read before the track pivot moves, so the box pivot is reset to the
    /// track's former first point.
    /// </summary>
    public void ResetPivotOnPoint(){
        var pp = this.track.GetControlPoint (0);
        this.track.ResetPivotOnPoint (Vector3.zero, true);
        this.box.ResetPivotOnPoint (pp, false);
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
