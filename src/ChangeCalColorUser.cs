using UnityEngine;
using IxvoZo;
using PrineFen;
using DradeVio.Academy;
using PrineFen.Academy;
using PrineFen.Garage;

/// <summary>
/// Both Unity callbacks are empty, so attaching this component changes nothing.
/// </summary>
public class ChangeCalColorUser : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
