/*
 * Component with one flag; EnvironmentModel attaches it to cloned clamp graphics.
 */
using UnityEngine;

public class EnvironmentObjectGraphic : MonoBehaviour
{
	public bool selectAlwaysParent;
}
