using UnityEngine;

/// <summary>
/// Draws a scroll-list item only while it overlaps the viewport, by switching its Canvas on and
/// off, the way DriverMarketRenderer does. Until Viewport is set the item is left as it is.
/// </summary>
[RequireComponent(typeof(Canvas))]
public class IPScrollViewOptimizeItemUI : MonoBehaviour
{
    private RectTransform _viewport;
    private RectTransform _rt;
    private Canvas _render;

    public RectTransform Viewport
    {
        set
        {
            _viewport = value;
        }
    }

    void Awake()
    {
        _rt = GetComponent<RectTransform>();
        _render = GetComponent<Canvas>();
    }

    /// <summary>
    /// GetWorldCorners fills bottom-left, top-left, top-right, bottom-right; the item draws while
    /// either left corner lies inside the viewport.
    /// </summary>
    void Update()
    {
        if (_viewport != null)
        {
            Vector3[] worldCorners = new Vector3[4];
            _rt.GetWorldCorners(worldCorners);
            _render.enabled = RectTransformUtility.RectangleContainsScreenPoint(_viewport, worldCorners[0]) ||
                RectTransformUtility.RectangleContainsScreenPoint(_viewport, worldCorners[1]);
        }
    }
}
