/*
 * Toggles a selectedUI object to mirror a selected flag and, when clicked, reports its
 * CarTuningType through the OnSelect delegate.
 */
using UnityEngine;
using System;

public class CarTuningButton : MonoBehaviour {
	[SerializeField]
	private CarTuningType _typeButton;

	private bool _isSelected;

	public System.Action<CarTuningType> OnSelect;

	public CarTuningType TypeButton{
		get{
			return _typeButton;
		}
	}

	public bool IsSelected{
		get{
			return _isSelected;
		}
	}

	// Use this for initialization
	void Start () {
	
		_Refresh();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Select(){
		
		_isSelected = true;
		_Refresh();
	}

	public void Unselect(){
		_isSelected = false;

		_Refresh();
	}

	private void _Refresh(){
		if(_isSelected){
			selectedUI.SetActive(true);
		}else{
			selectedUI.SetActive(false);
		}
	}

	/// <summary>
	/// Clicking does not change _isSelected; the state only changes when other code calls Select or
	/// Unselect.
	/// </summary>
	public void OnClick(){
		if(OnSelect != null){
			OnSelect(_typeButton);
		}
	}

	[SerializeField]
	private GameObject selectedUI;
}
