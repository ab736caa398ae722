/*
 * Builds three preset pages of swap targets from the current user's preset radio orders 1, 2 and
 * 3, and marks the ones that hold the radio order the swap overlay is working on. For each filled
 * slot, a RoPresetSwap copy replaces that slot's placeholder child, and empty slots keep their
 * placeholder. After the build, a deferred callback leaves only page 1 active. A coroutine waits
 * until RadioOrderSwapOverlay.Instance and its radio order exist, then marks the matches.
 */
using UnityEngine;
using System.Collections;
using IxvoZo;

public class RadioOrderSwapPreset : MonoBehaviour {

	public RoPresetSwap itemPrefab;

	[SerializeField]
	private Transform _p1;
	[SerializeField]
	private Transform _p2;
	[SerializeField]
	private Transform _p3;

    public static RadioOrderSwapPreset Instance;

	// Use this for initialization
	void Start () {
        // Instance stays null for other scripts until this Start has run.
        Instance = this;
        populatePresetSwap();
	}

	void populatePresetSwap()
	{

		// All three pages are switched on while items are built, and the deferred callback at the
		// end turns pages 2 and 3 off again.
		_p1.gameObject.SetActive (true);
		_p2.gameObject.SetActive (true);
		_p3.gameObject.SetActive (true);

		for (int i = 0; i < InstantiatedSingleton<UserState>.Instance.CurrentUser.PresetRadioOrders (1).Length; i++) {
			if(InstantiatedSingleton<UserState>.Instance.CurrentUser.PresetRadioOrders(1)[i] != null)
			{
				RoPresetSwap nROPS = Instantiate (itemPrefab);
				
				nROPS.setROPS (InstantiatedSingleton<UserState>.Instance.CurrentUser.PresetRadioOrders(1) [i]);
				// hideSelected finds the item by this name under PresetBody/P1, P2 or P3, so the
				// "R" prefix plus Id must match that lookup.
				nROPS.name = "R"+ InstantiatedSingleton<UserState>.Instance.CurrentUser.PresetRadioOrders (1) [i].Id;
				
				// Slot i replaces the placeholder numbered i + 1, e.g. i = 0 in preset 1 removes
				// "01_r1", so the page must contain that child.
				Destroy (_p1.transform.Find ("01_r" + (i + 1)).gameObject);
				nROPS.transform.SetParent (_p1, false);
				// Destroy is deferred to the end of the frame, so the placeholder still counts as
				// a sibling here; for example, i = 1 lands at sibling index 2.
				nROPS.transform.SetSiblingIndex(i + 1);
				nROPS.gameObject.SetActive (true);
			}
		}

		// Same steps as preset 1, using placeholders named "02_rK".
		for (int i = 0; i < InstantiatedSingleton<UserState>.Instance.CurrentUser.PresetRadioOrders (2).Length; i++) {
			if(InstantiatedSingleton<UserState>.Instance.CurrentUser.PresetRadioOrders(2)[i] != null)
			{
				RoPresetSwap nROPS = Instantiate (itemPrefab);
				
				nROPS.setROPS (InstantiatedSingleton<UserState>.Instance.CurrentUser.PresetRadioOrders(2) [i]);
				nROPS.name = "R"+ InstantiatedSingleton<UserState>.Instance.CurrentUser.PresetRadioOrders (2) [i].Id;
				
				Destroy (_p2.transform.Find ("02_r" + (i + 1)).gameObject);
				nROPS.transform.SetParent (_p2, false);
				nROPS.transform.SetSiblingIndex(i + 1);
				nROPS.gameObject.SetActive (true);
			}
		}
		
		// Same steps for preset 3, using "03_rK".
		for (int i = 0; i < InstantiatedSingleton<UserState>.Instance.CurrentUser.PresetRadioOrders (3).Length; i++) {
			if(InstantiatedSingleton<UserState>.Instance.CurrentUser.PresetRadioOrders(3)[i] != null)
			{
				RoPresetSwap nROPS = Instantiate (itemPrefab);
				
				nROPS.setROPS (InstantiatedSingleton<UserState>.Instance.CurrentUser.PresetRadioOrders(3) [i]);
				nROPS.name = "R"+ InstantiatedSingleton<UserState>.Instance.CurrentUser.PresetRadioOrders (3) [i].Id;
				
				Destroy (_p3.transform.Find ("03_r" + (i + 1)).gameObject);
				nROPS.transform.SetParent (_p3, false);
				nROPS.transform.SetSiblingIndex(i + 1);
				nROPS.gameObject.SetActive (true);
			}
		}

		// Once the callback has run, only page 1 is visible, and currentPreset returns 1.
		IxvoZo.Utils.CallWaitFrameCoroutine (() => {
			_p1.gameObject.SetActive(true);
			_p2.gameObject.SetActive(false);
			_p3.gameObject.SetActive(false);
		}, 1, this);
        StartCoroutine(swapOverlayData());
	}

    /// <summary>
    /// Polls once per frame until the overlay and its radio order both exist, so hideSelected never
    /// runs against a missing overlay.
    /// </summary>
    IEnumerator swapOverlayData ()
    {
        while (RadioOrderSwapOverlay.Instance == null || RadioOrderSwapOverlay.Instance._radioorder == null)
        {
            yield return null;
        }
        hideSelected();
    }

    /// <summary>
    /// Turns on the "Selected" child of each item whose Id equals the overlay's radio order Id, and
    /// leaves presets without that order unchanged. Pages are reached by path from this transform,
    /// not through _p1 to _p3.
    /// </summary>
    public void hideSelected()
    {
        for (int i = 0; i < InstantiatedSingleton<UserState>.Instance.CurrentUser.PresetRadioOrders(1).Length; i++)
        {
            if (InstantiatedSingleton<UserState>.Instance.CurrentUser.PresetRadioOrders(1)[i] != null
                && InstantiatedSingleton<UserState>.Instance.CurrentUser.PresetRadioOrders(1)[i].Id == RadioOrderSwapOverlay.Instance._radioorder.Id)
            {
                transform.FindChild("PresetBody/P1/R" + RadioOrderSwapOverlay.Instance._radioorder.Id).transform.Find("Selected").gameObject.SetActive(true);
            }
        }
        for (int i = 0; i < InstantiatedSingleton<UserState>.Instance.CurrentUser.PresetRadioOrders(2).Length; i++)
        {
            if (InstantiatedSingleton<UserState>.Instance.CurrentUser.PresetRadioOrders(2)[i] != null
                && InstantiatedSingleton<UserState>.Instance.CurrentUser.PresetRadioOrders(2)[i].Id == RadioOrderSwapOverlay.Instance._radioorder.Id)
            {
                transform.FindChild("PresetBody/P2/R" + RadioOrderSwapOverlay.Instance._radioorder.Id).transform.Find("Selected").gameObject.SetActive(true);
            }
        }
        for (int i = 0; i < InstantiatedSingleton<UserState>.Instance.CurrentUser.PresetRadioOrders(3).Length; i++)
        {
            if (InstantiatedSingleton<UserState>.Instance.CurrentUser.PresetRadioOrders(3)[i] != null
                && InstantiatedSingleton<UserState>.Instance.CurrentUser.PresetRadioOrders(3)[i].Id == RadioOrderSwapOverlay.Instance._radioorder.Id)
            {
                transform.FindChild("PresetBody/P3/R" + RadioOrderSwapOverlay.Instance._radioorder.Id).transform.Find("Selected").gameObject.SetActive(true);
            }
        }
    }

	void Awake(){

	}

	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Checks the pages in the order 1, 2, 3 and returns the first one active in hierarchy; e.g.
    /// with P1 off and P2 on it returns 2. It returns 0 when none is active, which includes the
    /// case where this object itself is inactive.
    /// </summary>
    public int currentPreset()
    {
        int currentPreset = 0;
        if (_p1.gameObject.activeInHierarchy)
        {
            currentPreset = 1;
        }
        else if (_p2.gameObject.activeInHierarchy)
        {
            currentPreset = 2;
        }
        else if (_p3.gameObject.activeInHierarchy)
        {
            currentPreset = 3;
        }

        return currentPreset;
    }
}
