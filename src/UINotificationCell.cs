using UnityEngine;

public class UINotificationCell : MonoBehaviour {

	public UnityEngine.UI.Image portrait;
    public UnityEngine.UI.Text title; 
    public UnityEngine.UI.Text description; 
    public UnityEngine.UI.Image highlight; 
    public Color highlightColor;
    public Color normalColor;

    private PrineFen.Notifications.ANotification _notification;

    /// <summary>
    /// The highlight is reset to the normal colour first, so a cell only shows the highlight colour
    /// while its notification is unread.
    /// </summary>
    public PrineFen.Notifications.ANotification notification 
    {
        set {
            _notification = value;

			// With no portrait the whole image object is hidden; a null sprite on an active image
			// just disables the image.
			if (_notification.portrait != null) {
				portrait.gameObject.SetActive(true);
				portrait.sprite = _notification.portrait;
				portrait.enabled = portrait.sprite != null;
			} else {
				portrait.gameObject.SetActive(false);
			}

			// Reads back through the getter, which returns the value just stored.
			title.text = notification.title;
			description.text = notification.description;
			highlight.color = normalColor;

			if (! notification.isReaded) {
				highlight.color = highlightColor;
			}

        }
        get { 
            return _notification;
        }
	}
}
