using UnityEngine;

namespace DRAVINOR.Drivers
{
	/// <summary>
	/// Carries no fields or logic; its Start and Update are empty.
	/// </summary>
	public class Age : MonoBehaviour {
	
		// Use this for initialization
		void Start () {
	
		}
	
		// Update is called once per frame
		void Update () {
	
		}
	
	
	}
}
