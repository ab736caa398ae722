/*
 * Serializable pair of a pilot's sprite and name, editable in Unity.
 */
using UnityEngine;

[System.Serializable]
public class Pilot {
	public Sprite sprite;
	public string name;
}
