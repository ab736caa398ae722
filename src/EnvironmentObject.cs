/*
 * Describes one environment piece by its prefab type, local position, rotation, optional scale and
 * copy count. It is built from an existing Transform or parsed from a record such as
 * "-Tree@1,0,2@0,90,0@3@1,1,1", and Serialize writes fields back in that order.
 */
using UnityEngine;

public class EnvironmentObject 
{
	private Vector3 position;
	private Vector3 rotation;
	private Vector3 scale;
	private bool scaled;
	
	private string _type;
	private int qnt;
	
	private GameObject g;
	
	public EnvironmentObject(Transform go)
	{
		FromObject(go);
	}
	
	public EnvironmentObject(string data, Transform container = null)
	{		
		qnt = 1;
		
		// Drops the leading '-' that Serialize writes. Fields after rotation are optional, so a
		// three-field record gets Qnt 1 and isScaled false.
		data = data.Remove(0,1);
		string[] dataArr = data.Split('@');
		
		_type = dataArr[0];
		
		string[] d = dataArr[1].Split(',');
		position = new Vector3(float.Parse(d[0], IxvoZo.Utils.floatSeparator),float.Parse(d[1], IxvoZo.Utils.floatSeparator),float.Parse(d[2], IxvoZo.Utils.floatSeparator));
		
		string[] r = dataArr[2].Split(',');
		rotation = new Vector3(float.Parse(r[0], IxvoZo.Utils.floatSeparator),float.Parse(r[1], IxvoZo.Utils.floatSeparator),float.Parse(r[2], IxvoZo.Utils.floatSeparator));
		
		if(dataArr.Length >= 4) qnt = int.Parse(dataArr[3]);
		
		if(dataArr.Length >= 5)
		{
			string[] sc = dataArr[4].Split(',');
			scale = new Vector3(float.Parse(sc[0], IxvoZo.Utils.floatSeparator),float.Parse(sc[1], IxvoZo.Utils.floatSeparator),float.Parse(sc[2], IxvoZo.Utils.floatSeparator));
			scaled = true;
		}
		
		// Parsing also instantiates the piece under container, or at the scene root when container
		// is null.
		_loadComponent(container);
	}
	
	public Vector3 Position { get { return position; } }
	public Vector3 Rotation { get { return rotation; } }
	public Vector3 Scale { get { return scale; } }
	public bool isScaled { get { return scaled; } }
	public int Qnt { get { return qnt; } }
	public GameObject G { get { return g; } }
	
	public void _loadComponent(Transform container)
	{
		if(g == null) g = Resources.Load<GameObject>("CEnvObj/"+_type);
		
		GameObject tmp = GameObject.Instantiate(g);
		tmp.name = this._type;
		tmp.transform.SetParent(container, false);
		tmp.transform.localPosition = this.position;
		tmp.transform.localRotation = Quaternion.Euler(this.rotation);
		if(this.scaled) tmp.transform.localScale = this.scale;
	}

	public void FromObject(Transform obj)
	{
		_type = obj.name;
		position = obj.localPosition;
		rotation = obj.localRotation.eulerAngles;
		scale = obj.localScale;
		
		qnt = 1;
		// Here G is the scene object itself, not a prefab. Scaled stays false, yet Serialize still
		// writes the scale.
		g = obj.gameObject;
	}
	
	public string Serialize()
	{
		return string.Format("-{0}@{1}@{2}@{3}@{4}",_type, _SerializeV3(Position), _SerializeV3(Rotation),Qnt, _SerializeV3(Scale));
	}
	
	private string _SerializeV3(Vector3 v)
	{
		return string.Format(IxvoZo.Utils.floatSeparator, "{0},{1},{2}",v.x,v.y,v.z);
	}
}
