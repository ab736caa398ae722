using UnityEngine;

/// <summary>
/// Keeps a UI element on a 3-D object's screen position, offset by a fixed amount in pixels.
/// </summary>
public class FollowObjectUI : MonoBehaviour
{
    private GameObject _target;
    private Vector2 _offset;
    private Vector2 _targetScreenPoint;

    /// <summary>
    /// Where the target was on screen at the last LateUpdate.
    /// </summary>
    public Vector2 TargetScreenPoint
    {
        get
        {
            return _targetScreenPoint;
        }
    }

    public void SetTarget(GameObject target, Vector2 offset)
    {
        _target = target;
        _offset = offset;
    }

    void LateUpdate()
    {
        if (_target == null)
            return;
        _targetScreenPoint = Camera.main.WorldToScreenPoint(_target.transform.position);
        transform.position = _targetScreenPoint + _offset;
    }
}
