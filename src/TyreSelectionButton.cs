/*
 * A tyre compound button. Start sets the icon sprite, color and label from TyresConfig for
 * _typeButton. OnClick reports the compound through OnSelect. Select and Unselect show or hide
 * selectedUI. Clicking does not change the selection by itself.
 */
using System;
using PrineFen.Garage;
using UnityEngine;
using UnityEngine.UI;
public class TyreSelectionButton : MonoBehaviour {
	public Action<CompoundType> OnSelect;
	[SerializeField]
	private CompoundType _typeButton;
	[SerializeField]
	private GameObject selectedUI;
	[SerializeField]
	private Image _iconTarget;
	[SerializeField]
	private Text _textTarget;
	private bool _isSelected;
	public CompoundType TypeButton {
		get {
			return this._typeButton;
		}
	}
	public bool IsSelected {
		get {
			return this._isSelected;
		}
	}
	private void Start() {
		TyresImageData tyresColor = TyresConfig.Instance.GetTyresColor(this._typeButton);
		this._iconTarget.sprite = tyresColor.sprite;
		this._iconTarget.color = tyresColor.color;
		this._textTarget.text = tyresColor.name;
		// Start applies the current _isSelected, so a Select made before Start already shows.
		this._Refresh();
	}
	private void Update() {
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
			this.selectedUI.SetActive(true);
		}
		else {
			this.selectedUI.SetActive(false);
		}
	}
	public void OnClick() {
		if(this.OnSelect != null) {
			this.OnSelect(this._typeButton);
		}
	}
}
