/*
 * A tab in a group where one tab is active at a time. Select shows the content, outline and radio
 * marker, sets the background to full opacity, moves the tab to the last sibling and raises the
 * static OnSelect event. Every other tab instance handles that event by calling Unselect. Awake
 * finds the child objects that Start, Select and Unselect use.
 */
using System;
using IxvoZo;
using UnityEngine;
using UnityEngine.UI;
public class PitWallRaceTabBtn : FinderBaseClass {
	public static event Action<PitWallRaceTabBtn> OnSelect;
	private GameObject _outline;
	private GameObject _radioActive;
	private Image _bg;
	[SerializeField]
	private GameObject _content;
	public bool activeOnStart;
	private bool _isActive;
	public bool IsActive {
		get {
			return this._isActive;
		}
	}
	private void Awake() {
		this._outline = this.getGO("Outline");
		this._bg = this.getGO("Bg").GetComponent<Image>();
		this._radioActive = this.getGO("Radio/Active");
		// Removing before adding keeps a single subscription per instance; OnDestroy removes it
		// again.
		PitWallRaceTabBtn.OnSelect -= this.PitWallRaceTabBtn_OnSelect;
		PitWallRaceTabBtn.OnSelect += this.PitWallRaceTabBtn_OnSelect;
	}
	private void PitWallRaceTabBtn_OnSelect(PitWallRaceTabBtn btn) {
		// The sender receives its own event too, and this check keeps it selected.
		if(this != btn) {
			this.Unselect();
		}
	}
	private void Start() {
		if(this.activeOnStart) {
			this.Select();
		}
		else {
			this.Unselect();
		}
	}
	private void Update() {
	}
	private void OnDestroy() {
		PitWallRaceTabBtn.OnSelect -= this.PitWallRaceTabBtn_OnSelect;
	}
	public void Select() {
		if(this._content != null) {
			this._content.SetActive(true);
		}
		this._outline.SetActive(true);
		this._bg.color = new Color (this._bg.color.r, this._bg.color.g, this._bg.color.b, 1f);
		this._radioActive.SetActive(true);
		// As the last sibling, the active tab draws above the others; Unselect moves an inactive
		// tab to the front of the list so it draws behind.
		base.transform.SetAsLastSibling();
		this._isActive = true;
		if(PitWallRaceTabBtn.OnSelect != null) {
			PitWallRaceTabBtn.OnSelect(this);
		}
	}
	public void Unselect() {
		if(this._content != null) {
			this._content.SetActive(false);
		}
		this._outline.SetActive(false);
		this._bg.color = new Color (this._bg.color.r, this._bg.color.g, this._bg.color.b, 0.5f);
		this._radioActive.SetActive(false);
		base.transform.SetAsFirstSibling();
		this._isActive = false;
	}
	public void OnClick() {
		// Clicking the active tab does nothing, so OnSelect is not raised again.
		if(!this._isActive) {
			this.Select();
		}
	}
}
