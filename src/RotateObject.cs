/*
 * Rotates this object from drag deltas passed to SetDeltaRotate and, while autoRotate is on, spins
 * it one degree per second about the camera's up axis; axes are taken in the camera's frame, and
 * nothing turns while no camera is set.
 */
using UnityEngine;
public class RotateObject : MonoBehaviour
{

	//Speed
	public float horizontalSpeedRotation;
	public float verticalSpeedRotation;

	public Camera raycastCamera;
	public bool autoRotate = true;

	private Vector2 delta = Vector2.zero;

	void Awake() {
		if (!raycastCamera){
			raycastCamera = Camera.main;
		}
	}

    /// <summary>
    /// Sets the delta to rotate on the current update
    /// </summary>
    /// <param name="delta"></param>
	public void SetDeltaRotate(Vector2 delta) {
		this.delta = delta;
	}

	void Update() {
		if (raycastCamera) {
			if(delta != Vector2.zero){
				float x = (delta.y * verticalSpeedRotation) * Time.deltaTime;
				float y = (delta.x * horizontalSpeedRotation) * Time.deltaTime * -1;
				float z = 0;
				Vector3 forward = new Vector3(x, y, z);
				transform.Rotate(raycastCamera.transform.TransformVector(forward), Space.World);
				// Each delta is used for one frame only, so callers must set it again every frame
				// to keep turning.
				delta = Vector2.zero;
			}
			if (autoRotate) {
				float y = Time.deltaTime;
				transform.Rotate(raycastCamera.transform.TransformVector(new Vector3(0, y, 0)), Space.World);
			}
		}
	}
}
