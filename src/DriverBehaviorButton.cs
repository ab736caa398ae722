/*
 * Shows one selectable driver-behaviour option. Select and Unselect set a flag that _Refresh
 * mirrors onto selectedUI, while OnClick only reports the button's type through OnSelect and
 * leaves the listener to decide which button becomes selected.
 */
using UnityEngine;

public class DriverBehaviorButton : MonoBehaviour {

    [SerializeField]
    DriverBehaviorType _typeButton;

    [SerializeField]
    GameObject selectedUI;

    bool _isSelected;

    public System.Action<DriverBehaviorType> OnSelect;


    public DriverBehaviorType TypeButton {
        get { return _typeButton; }
        
    }
    public bool IsSelected {
        get { return _isSelected; }
    }

    // Use this for initialization
    void Start() {
        _Refresh();
    }

    // Update is called once per frame
    void Update() {
    }

    public void Select() {
        _isSelected = true;
        _Refresh();
    }

    public void Unselect() {
        _isSelected = false;
        _Refresh();
    }

    void _Refresh() {
        if (_isSelected == true) {
            selectedUI.SetActive(true);
        } else {
            selectedUI.SetActive(false);
        }
    }

    public void OnClick() {
        if (OnSelect != null) {
            OnSelect(_typeButton);
        }
    }
}
