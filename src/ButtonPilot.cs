/*
 * Shows a Pilot on a UI button: setting pilot stores it and copies its sprite onto the Image.
 * Select makes the Button the selected UI element. Set pilot only after Awake has fetched both
 * components.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonPilot : MonoBehaviour {

    private Pilot _pilot;
    private Image image;
    private Button button;

    public Pilot pilot
    {
        set
        {
            _pilot = value;
            image.sprite = value.sprite;
        }
        get
        {
            return _pilot;
        }
    }

    public void Select()
    {
        button.Select();
    }
    // Use this for initialization
    void Awake () {
        image = GetComponent<Image>();
        button = GetComponent<Button>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
