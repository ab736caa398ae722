/*
 * A swap target showing one radio order on a preset page. A click writes the swap overlay's radio
 * order into this slot, then after one second refreshes the current screen and closes the overlay.
 */
using UnityEngine;
using IxvoZo;
using System;

public class RoPresetSwap : MonoBehaviour {

	[SerializeField]
	private PlaceHolderUI _rog1;
	
	[SerializeField]
	private ARadioOrder _radioOrderPS;
	
	void Awake(){
		_rog1.eventLoadPlaceHolder += LoadROGClose;
	}
	
	void LoadROGClose(RectTransform prefab)
	{
		RadioOrderG rog = prefab.GetComponent <RadioOrderG> ();
		rog.SetRO (_radioOrderPS, false);
	}

	// Use this for initialization
	void Start () {
	
	}

	void LateUpdate () {
	
	}

	public void OnClick() {
		Debug.Log ("click on target " + name);
		// The preset comes from the parent's name: "P2" becomes "02", which parses as 2; position
		// is the sibling index.
		int preset = Convert.ToInt32(transform.parent.name.Replace('P','0'));
		int position = transform.GetSiblingIndex ();
		UserState.Instance.CurrentUser.SetROtoPresetPosition (RadioOrderSwapOverlay.Instance._radioorder, position, preset);
		// refreshRO is invoked by name, so renaming that method breaks the delayed call.
		Invoke ("refreshRO", 1.0f);
	}

	private void refreshRO(){
		Singleton<MellaNo.ScreenManager>.Instance.CurrentScreen.Refresh ();
		RadioOrderSwapOverlay.Instance.Back ();
	}

	public void setROPS(ARadioOrder rog) {
		// Keeps only the first non-null order; later calls change nothing.
		if (_radioOrderPS == null) {
			_radioOrderPS = rog;
		}
	}
}
