/*
 * Builds scene objects from EnvironmentObject records. AddObject collects the records, and
 * makeObjectsGraphics creates each record's prefab under a new pivot at the spawn point. Records
 * with Qnt above one become a holder object with Qnt stacked copies, each turned further around Y
 * and raised. Clamp records take their copies from a freshly loaded prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvironmentModel : MonoBehaviour 
{
	public const string pivotName = "EnvironmentObjects";
	public const string graphicElement = "_g";
	
	//some magic constant
	private const float unitH = 7.25f;
	/// <summary>
	/// Yaw step in degrees per copy index, so the second and third copies of a stack turn 15 and 30
	/// degrees.
	/// </summary>
	private const float rotationY = 15f;
	private const float clampRotationY = 180f;
	
	public GameObject enviromentPivot;
	
	List<EnvironmentObject> envObj = new List<EnvironmentObject>();
	List<GameObject> envObjG = new List<GameObject>();
	
	public void makeObjectsGraphics(Vector3 spawnPoint, Vector3 spawnDirection, Transform t)
	{
		int i = 0;
		
		//create Pivot game object for track
		enviromentPivot = new GameObject();
		enviromentPivot.name = pivotName;
		enviromentPivot.transform.parent = t;
		// The pivot keeps the spawn point's X and Z but has its height forced to zero, and
		// spawnDirection is applied as Euler angles.
		enviromentPivot.transform.position = new Vector3(spawnPoint.x,0.0f,spawnPoint.z);
		enviromentPivot.transform.Rotate(spawnDirection);
		
		//go through objects list
		foreach (EnvironmentObject obj in envObj)
		{
			//make object graphic
			GameObject tmp = (GameObject)GameObject.Instantiate(obj.G);
			GameObject g = tmp.transform.FindChild(EnvironmentModel.graphicElement).gameObject;
			
			//scale object
			if(obj.isScaled)
			{
				// The stored scale is the piece's own local scale, as EnvironmentObject applies it.
				tmp.transform.localScale = obj.Scale;
			}
			
			//place it in world
			tmp.transform.parent = enviromentPivot.transform;
			tmp.transform.localPosition = new Vector3(obj.Position.x, obj.Position.y, obj.Position.z);
			// Zeroing first makes Rotate leave the clone at exactly obj.Rotation relative to the
			// pivot.
			tmp.transform.localEulerAngles = Vector3.zero;
			tmp.transform.Rotate(obj.Rotation);
			tmp.name = i.ToString()+tmp.name;
			envObjG.Add(tmp);
			i++;
			
			//dublicate if need
			if(obj.Qnt > 1)
			{
				//create empty object
				GameObject EmptyObj = (GameObject)GameObject.Instantiate(tmp);
				EmptyObj.transform.parent = tmp.transform.parent;
				EmptyObj.transform.localEulerAngles = tmp.transform.localEulerAngles;
				EmptyObj.transform.localPosition = tmp.transform.localPosition;
				EmptyObj.transform.localScale = tmp.transform.localScale;
				// Cloning an already cloned object gives names like "0Tree(Clone)(Clone)", and
				// this collapses the suffix.
				EmptyObj.name = EmptyObj.name.Replace("(Clone)(Clone)", "(Clone)");
				// Without its _g child the copy becomes an empty holder at the clone's place. The
				// clone is reparented under it with an identity local transform, so it stays where
				// it was.
				Object.DestroyImmediate(EmptyObj.transform.FindChild(graphicElement).gameObject);
				
				//set parent
				tmp.transform.parent = EmptyObj.transform;
				tmp.transform.localEulerAngles = Vector3.zero;
				tmp.transform.localPosition = Vector3.zero;
				tmp.transform.localScale = Vector3.one;
				tmp.name = tmp.name.Replace("(Clone)", "_0");
				
				//dublicate
				float rotDelta = EnvironmentModel.rotationY;
				
				//if it is clamp rotate another way
				if(EmptyObj.name.Contains("Clamp"))
				{
					// For clamps the fresh prefab is the template for the copies. The _0 clone
					// remains, and the template is destroyed after the loop.
					rotDelta = clampRotationY;
					GameObject oldParent = tmp;
					//load original prefab for cloning
					tmp = (GameObject)GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/EnviromentObjects/Clamp"));
					tmp.transform.localEulerAngles = oldParent.transform.localEulerAngles;
					tmp.transform.localPosition = oldParent.transform.localPosition;
					tmp.transform.localScale = oldParent.transform.localScale;
					tmp.name = oldParent.name;
					tmp.transform.FindChild(graphicElement).gameObject.AddComponent<EnvironmentObjectGraphic>();
					oldParent = null;
				}
				
				// The loop starts at 1 because the reparented clone is copy 0. With Qnt 3 and a _g
				// Z scale of 1, copies _1 and _2 rise by 7.25 and 14.5.
				for(int j = 1; j < obj.Qnt; j++)
				{
					GameObject newClone = (GameObject)GameObject.Instantiate(tmp);
					newClone.transform.parent = EmptyObj.transform;
					newClone.transform.localEulerAngles = new Vector3(tmp.transform.localEulerAngles.x, tmp.transform.localEulerAngles.y+(j*rotDelta),tmp.transform.localEulerAngles.z);
					newClone.transform.localPosition = tmp.transform.localPosition;
					newClone.transform.localScale = tmp.transform.localScale;
					newClone.name = newClone.name.Replace("_0", "_"+j).Replace("(Clone)", string.Empty);
					newClone.transform.localPosition = new Vector3(newClone.transform.localPosition.x, newClone.transform.localPosition.y+(j*unitH*newClone.transform.FindChild(graphicElement).localScale.z), newClone.transform.localPosition.z);
				}
				
				//remove the clamp prefab used for cloning
				if(EmptyObj.name.Contains("Clamp")) Object.DestroyImmediate(tmp);
			}
		}
	}
	
	public void AddObject(EnvironmentObject e)
	{
		envObj.Add(e);
	}
	
	public void flush() {
		envObj = new List<EnvironmentObject>();
		envObjG = new List<GameObject>();
	}
}
