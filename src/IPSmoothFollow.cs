using UnityEngine;

/// <summary>
/// Camera follow for the race: glides each frame towards the target's position plus a fixed
/// offset (by default 20 above it, the height of the race camera's top view). RaceCameraController
/// turns it off (enabled) while it frames the whole track.
/// </summary>
public class IPSmoothFollow : MonoBehaviour
{
    [SerializeField]
    private Vector3 _offset = new Vector3(0f, 20f, 0f);
    [SerializeField]
    private float _damping = 3f;

    private Transform _target;

    public void SetTarget(Transform target)
    {
        _target = target;
    }

    void LateUpdate()
    {
        if (_target == null)
            return;
        transform.position = Vector3.Lerp(transform.position, _target.position + _offset, _damping * Time.deltaTime);
    }
}
