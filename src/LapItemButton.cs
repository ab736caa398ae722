/*
 * A lap-count choice button. Start writes the count with a singular or plural word. OnClick
 * reports _numLaps through OnSelect. Select and Unselect show or hide the selection image.
 * Clicking does not change the selection by itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class LapItemButton : MonoBehaviour {
	public Action<int> OnSelect;
	[SerializeField]
	private Image selectedUI;
	[SerializeField]
	private Text _txt;
	private bool _isSelected;
	[SerializeField]
	private int _numLaps = 1;
	public int NumLap {
		get {
			return this._numLaps;
		}
	}
	public bool IsSelected {
		get {
			return this._isSelected;
		}
	}
	private void Start() {
		// The singular key is used only when the count is exactly 1, so 0 and 2 both take the
		// plural key.
		this._txt.text = string.Format("{0} {1}", this._numLaps, (this._numLaps != 1) ? Translate.l("Generic.Laps", false) : Translate.l("Generic.Lap", false));
	}
	public void Select() {
		this._isSelected = true;
		this._Refresh();
	}
	public void Unselect() {
		this._isSelected = false;
		this._Refresh();
	}
	private void _Refresh() {
		if(this._isSelected) {
			this.selectedUI.enabled = true;
		}
		else {
			this.selectedUI.enabled = false;
		}
	}
	public void OnClick() {
		if(this.OnSelect != null) {
			this.OnSelect(this._numLaps);
		}
	}
}
