using DG.Tweening;
using IxvoZo;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup for the radio order picked in RadioOrders or RadioOrderQualifyOverlay, which call Show on
/// the items' ShowSelectedRO/ShowSelectedPreset messages and Close on CloseSelectedRO/
/// CloseSelectedPreset. Its Use button sends UseRO up to the same container.
/// </summary>
public class SelectedROWidget : MonoBehaviour
{
    [SerializeField]
    private Text _name;
    [SerializeField]
    private Text _description;

    private SelectedROWidgetData _data;

    /// <summary>
    /// Grows from the picked item's position. An item picked while another is shown takes its
    /// place, and the other item is unselected.
    /// </summary>
    public void Show(SelectedROWidgetData data)
    {
        _UnselectSender(data.sender);
        _data = data;

        _name.text = Translate.l(data.ro.Name);
        _description.text = Translate.l(data.ro.Description);

        gameObject.SetActive(true);
        transform.position = data.origin.position;
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.3f);
    }

    public void Close()
    {
        _UnselectSender(null);
        _data = new SelectedROWidgetData();
        gameObject.SetActive(false);
    }

    public void UseClick()
    {
        SendMessageUpwards("UseRO", _data);
        Close();
    }

    private void _UnselectSender(MonoBehaviour next)
    {
        ISelectable selectable = _data.sender as ISelectable;
        if (selectable != null && _data.sender != next)
            selectable.Unselect();
    }
}
