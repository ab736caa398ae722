using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Contains the common methods of the spline objects with arc length mapping.
/// </summary>
public class SplineObject : MonoBehaviour, ISpline
{	
	/// <summary>
	/// Cumulative length of the curve at each of the _frequency+1 evenly spaced t samples. Index 0
	/// is 0 and the last entry equals _length. Map binary-searches it, so it must be filled by
	/// CalcLength before any mapped lookup.
	/// </summary>
	protected float[] _arcLengths;
	
	protected float _length;
	
	protected List<Vector3> _hull;
	
	protected bool _topDown;
	
	[SerializeField]
	protected bool loop;
	
	/// <summary>
	/// Number of straight segments used to approximate the curve. More segments make Map more even,
	/// and CalcLength cost grows linearly with the count.
	/// </summary>
	protected int _frequency = 200;
	
	protected List<Vector3> _generatedPoints = new List<Vector3>();
	
	[SerializeField]
	protected bool ccw = true; // Counter clockwise for direction

	private void Awake(){
	}

	public float Length{
		get {
			return _length;
		}
	}

	public bool isLoop{
		get {
			return loop;
		}
	}

	public bool CounterClockwise{
		set {
			ccw = value;
		}
		get {
			return ccw;
		}
	}

	public virtual 	Vector3[]	ControlPoints {
		get {
			throw new NotImplementedException ();
		}
	}
	
	public virtual 	int	ControlPointCount {
		get {
			throw new NotImplementedException ();
		}
	}
	
	public bool TopDown {
		get {
			return _topDown;
		}
		set {
			_topDown = value;
		}
	}
	
	public int Frequency {
		get {
			return _frequency;
		}
		set {
			_frequency = value;
		}
	}

	/// <summary>
	/// GetPoint must be overridden, or CalcLength throws here.
	/// </summary>
	public virtual void Init(){
		_generatedPoints = new List<Vector3> ();

		CalcLength ();
	}

	/// <summary>
	/// Calculates the length.
	/// </summary>
	public void CalcLength(){
		// For example, a frequency of 200 gives 201 entries sampled at t = 0, 0.005, ..., 1.
		_arcLengths = new float[_frequency+1];
		
		_arcLengths[0] = 0;
		
		Vector3 p1, p2;
		
		p1 = GetPoint(0);
		float i = 0;
		float distance = 0;
		
		for(int p = 1; p <= _frequency; p++) {
			p2 = GetPoint((float)p/(float)_frequency);
			
			i = (p2 - p1).magnitude;
			
			distance += i;
			
			_arcLengths[p] = distance;
			p1 = p2;
		}
		
		_length = distance;
	}

	/// <summary>
	/// Turns a fraction of the total length into a curve parameter, so that equal steps of t cover
	/// equal distances. t is expected in [0,1]. For example, t = 1 targets the last entry and
	/// returns 1.
	/// </summary>
	public float Map(float t){
		float targetLength = t * _arcLengths[_frequency];
		
		int low = 0, high = _frequency, index = 0;
		
		while (low < high) { 
			index = low + (int)((high - low) / 2);
			
			if (_arcLengths[index] < targetLength) { 
				low = index + 1;
			} else { 
				high = index;
			}
		}

		// Step back to the sample at or below the target, so the target lies between index and
		// index+1.
		if (_arcLengths[index] > targetLength) { 
			index--;
			if(index<0)
				index = 0;
		}
		
		float lengthBefore = _arcLengths[index];
		
		if (lengthBefore == targetLength) { 
			return (float)index/_frequency;
		} else { 
			// Linear interpolation inside one segment. For example, with arcLengths[10]=5,
			// arcLengths[11]=7, a target of 6 and frequency 200, the result is (10 + 0.5)/200 =
			// 0.0525.
			return (index + (targetLength - lengthBefore) / (_arcLengths[index + 1] - lengthBefore)) / _frequency;
		}
	}
	
	public virtual Vector3 GetMappedPoint(float t){
		float tt = Map(t);
		
		return GetPoint (tt);
	}
	
	public virtual Vector3 GetMappedPoint(float t, Vector3 forcedVectExt){
		Vector3 returnVector = GetMappedPoint(t);
		
		returnVector += forcedVectExt;
		
		return returnVector;
	}
	
	public virtual Vector3 GetMappedDirection(float t){
		float tt = Map(t);
		
		return 	GetDirection(tt);
	}

	public virtual Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t){
		throw new NotImplementedException ();
	}
	
	public virtual Vector3 GetPoint(float t){
		throw new NotImplementedException ();
	}
	
	public virtual Vector3 GetDirection(float t){
		throw new NotImplementedException ();
	}

	public virtual Vector3 GetVelocity(float t){
		throw new NotImplementedException ();
	}
	
	public virtual Vector3 GetDerivative(float t){
		throw new NotImplementedException ();
	}
	
	public virtual Vector3 GetMappedDerivative(float t){
		float tt = Map(t);
		
		return GetDerivative (tt);
	}

	public virtual 	void SetInitialPoints (Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4){
		throw new NotImplementedException ();
	}

	public virtual Dictionary<string, object> ToDictionary(){
		throw new NotImplementedException ();
	}
	
	public virtual void FromDictionary(Dictionary<string, object> dic){
		throw new NotImplementedException ();
	}

	public virtual void SetOrientation(){
		Debug.Log ("SplineObject Orientation TopDown: " + TopDown);
	}

	public virtual Vector3 GetControlPoint(int index){
		return Vector3.zero;
	}

	#region Randomization

	/// <summary>
	/// The order matters. _Refine reads _hull, which only exists after _GetConvexHull. Shaping
	/// works in x/y, while z keeps its random value.
	/// </summary>
	public virtual void GenerateRandom(Vector3 center, float width, float height, float dept){
		_GeneratePoints(center, width, height, dept);
		_GetConvexHull();
		for(int useless = 0; useless < 3; useless++)
			_PushApart();
		_Refine();
	}

	public virtual void ClearRandom(){
		_generatedPoints = new List<Vector3>();
		_hull = new List<Vector3> ();
	}

	public virtual void ResetPivotOnPoint(Vector3 refPoint, bool center = true){
	}

	#endregion

	#region Randomization Procedures

	/// <summary>
	/// int Random.Range excludes the max, so 10 to 19 points are placed in a box centred on center.
	/// </summary>
	protected virtual void _GeneratePoints(Vector3 center, float width, float height, float dept){
		// Clear
		_generatedPoints = new List<Vector3> ();
		
		// How many
		int count = UnityEngine.Random.Range (10, 20);
		
		// Make points
		for (int i = 0; i < count; i++) {
			
			// Getting left-bottom of the box, and add range
			float x = UnityEngine.Random.Range(0f,width) - width/2 + center.x;
			float y = UnityEngine.Random.Range(0f,height) - height/2 + center.y;
			float z = UnityEngine.Random.Range(0f,dept) - dept/2 + center.z;
			
			// Creating new point and adding to the list
			Vector3 newPoint = new Vector3(x,y,z);
			
			_generatedPoints.Add(newPoint);
		}
	}

	/// <summary>
	/// Points are sorted by x, then by y. This lets the two passes below build the lower and upper
	/// chains. z is never compared.
	/// </summary>
	private void _GetConvexHull(){
		// Init array
		_hull = new List<Vector3>(); 
		
		// Sort the points according to Graham Scan rules
		_generatedPoints.Sort(delegate(Vector3 a, Vector3 b)
		                      {
			if(a.x > b.x)
				return 1;
			else if(a.x < b.x)
				return -1;
			else if(a.y > b.y)
				return 1;
			else if(a.y < b.y)
				return -1;
			else
				return 0;
		});
		
		// "Building lower hull" 
		for(int i = 0; i < _generatedPoints.Count; ++i)
		{
			// Pops the last hull point while the new point does not make a left turn. With <= 0,
			// collinear points are dropped too.
			while(_hull.Count >= 2 && _CCW(_generatedPoints[i]) <= 0)
				_hull.RemoveAt(_hull.Count-1);
			
			_hull.Add(_generatedPoints[i]);
		}
		
		// "Building upper hull"
		int upperStart = _hull.Count + 1;
		for(int i = _generatedPoints.Count - 2; i >= 0; --i)
		{
			while(_hull.Count >= upperStart && _CCW(_generatedPoints[i]) <= 0)
				_hull.RemoveAt(_hull.Count-1);
			
			_hull.Add(_generatedPoints[i]);
		}
		
		// Reversing the order turns the counter-clockwise hull into a clockwise one.
		if (!ccw) {
			List<Vector3> temp = new List<Vector3>();
			
			for(int i = _hull.Count-1; i >= 0; i--)
				temp.Add(_hull[i]);
			
			_hull = temp;
		}
	}

	// "Cross product"
	private float _CCW (Vector3 p) {
		// 2D cross product of (last - second last) and (p - second last). It is positive when p is
		// to the left, which is a counter-clockwise turn.
		Vector3 p1 = _hull [_hull.Count - 2];
		Vector3 p2 = _hull [_hull.Count - 1];
		return (p2.x - p1.x) * (p.y - p1.y) - (p2.y - p1.y) * (p.x - p1.x);
	}
	
	// Make sure the points don't overlap
	protected void _PushApart(){
		// The Min distance that we want the two points to have
		float minDist = 6f;
		
		// minDist squared for optimization of vector length calculation
		float minDistSqr = minDist * minDist;
		
		// Go through every point
		for(int i = 0; i < _hull.Count; ++i)
		{
			
			// ...and go through every point that we havent gone through YET only..
			for(int j = i+1; j < _hull.Count; ++j){
				// Calculate vector between vertices 
				Vector3 vector = _hull[i] - _hull[j];
				
				// If that vector is small
				if(vector.sqrMagnitude < minDistSqr){
					// Closeness is tested on the 3D distance, but the push uses only x and y.
					float dx = _hull[j].x - _hull[i].x;
					float dy = _hull[j].y - _hull[i].y;
					float magnitude = Mathf.Sqrt(dx*dx+dy*dy);
					
					// This SHOULD work in 99.9% of cases:
					if(magnitude != 0){
						dx /= magnitude;
						dy /= magnitude;
						
						// So multiply them by the extra distance between the 
						// two points and their minimum distance to move them away "just enough".
						float extraDist = minDist - magnitude;
						
						// Both points move by the full shortfall in opposite directions. For
						// example, points 4 apart (minDist 6) each move 2, ending 8 apart.
						dx *= extraDist;
						dy *= extraDist;
						
						// Move the points appart
						_hull[j] = new Vector3 (_hull [j].x + dx, _hull [j].y + dy, _hull [j].z);
						_hull[i] = new Vector3 (_hull [i].x - dx, _hull [i].y - dy, _hull [i].z);
					}else{
						// Points that coincide in x/y give no direction to push along, so the
						// later one is removed instead.
						_hull.RemoveAt(j);
					}
				}
			}
		}
	}
	
	// Create "random-y" edges by splitting every single Line in half and moving the split point into some random angle
	private void _Refine(){ // Extremely hardcoded
		// Doubles the point count. After each hull point, the midpoint of its edge to the next
		// point (wrapping to the first) is inserted, offset by up to dist in a random x/y
		// direction.
		var tempHull = new List<Vector3>();
		var tempPoint = new Vector3 ();
		
		// Shape modyfiers
		float power = 1;     // Bends brach line towards the edges of the shape 
		float dist = 5;      // Defines distance between brach generated point, and base of the line.
		
		for(int i = 0; i < _hull.Count; ++i)
		{
			// a random distance
			float dst = Mathf.Pow(UnityEngine.Random.Range(0.0f, 1.0f), power) * dist;
			// a random angle
			tempPoint.Set(0,1,0);
			// Rotating about the z axis keeps the offset in the x/y plane.
			tempPoint = Quaternion.AngleAxis(UnityEngine.Random.Range(0.0f, 1.0f) * 360f, Vector3.forward) * tempPoint;
			
			// scale it by distance length
			tempPoint *= dst;
			
			// Get the hulls (x,y) for a temp variable
			Vector3 tempHullPoint = new Vector3 (_hull [i].x, _hull [i].y, _hull [i].z);
			
			// Add half of the hulls distance
			tempHullPoint += _hull[(i + 1) % _hull.Count];
			tempHullPoint /= 2f;
			
			// Now add our random distance
			tempHullPoint += tempPoint;
			
			// And put it in its place
			tempHull.Add(_hull[i]);
			tempHull.Add(tempHullPoint);
		}
		
		// We got ourselves a new temporary hull, lets copy it to the original
		_hull = tempHull;
		
		// To make sure, again, push the points apart:
		for(int useless = 0; useless < 3; useless++)
			_PushApart();
	}
	#endregion
}
