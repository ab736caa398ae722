using UnityEngine;

/// <summary>
/// Sent by a radio-order item to its container through SendMessageUpwards: the order, the item's
/// RectTransform (where the popup and the use animation start) and the item itself, so the popup
/// can unselect it when it closes.
/// </summary>
public struct SelectedROWidgetData
{
    public ARadioOrder ro;
    public RectTransform origin;
    public MonoBehaviour sender;

    public SelectedROWidgetData(ARadioOrder ro, RectTransform origin, MonoBehaviour sender)
    {
        this.ro = ro;
        this.origin = origin;
        this.sender = sender;
    }
}
