/*
 * An empty slot on a swap page. A click writes the swap overlay's radio order into the preset and
 * slot encoded in its own name, then refreshes the screen and closes the overlay after one second.
 */
using UnityEngine;
using IxvoZo;
using System;

public class RoSwapEmpty : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClick() {
		Debug.Log ("ro swap with empty space " + name);
		// Names follow "0N_rK": for "02_r3", the preset is 2 and the position is 3 - 1 = 2, a
		// zero-based slot.
		int preset = Convert.ToInt32(name.Split ('_')[0]);
		int position = Convert.ToInt32(name.Split ('r')[1])-1;
		UserState.Instance.CurrentUser.SetROtoPresetPosition (RadioOrderSwapOverlay.Instance._radioorder, position, preset);
		Invoke ("refreshRO", 1.0f);
	}

	private void refreshRO(){
		Singleton<MellaNo.ScreenManager>.Instance.CurrentScreen.Refresh ();
		RadioOrderSwapOverlay.Instance.Back ();
	}
}
