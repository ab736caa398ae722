/*
 * Shows the current user's active preset as a row of RoPresetItem objects under _p1 and keeps it
 * in step with that preset. Awake builds one item per non-null slot into _roListItems, skipping
 * empty slots. Refresh then rebinds these items in slot order, growing or shrinking the list.
 * Instance is assigned in Start, so calls through Instance work only after that.
 */
using UnityEngine;
using IxvoZo;
using System.Collections.Generic;

public class RadioOrdersPreset : MonoBehaviour {

	
	public RoPresetItem itemPrefab;
	public GameObject itemPrefabEmpty;

	[SerializeField]
	private Transform _p1;

    /// <summary>
    /// Holds one item per filled slot, in slot order, so list index and slot index differ once a
    /// slot is empty.
    /// </summary>
    private List<RoPresetItem> _roListItems;

    public static RadioOrdersPreset Instance;

    void Awake()
    {
        populateROPresets();
    }

	void populateROPresets () {

		_p1.gameObject.SetActive (true);
        _roListItems = new List<RoPresetItem>();
		for (int i = 0; i < InstantiatedSingleton<UserState>.Instance.CurrentUser.CurrentPreset.Length; i++) {
			if(InstantiatedSingleton<UserState>.Instance.CurrentUser.CurrentPreset[i] != null)
			{
				RoPresetItem nROPS = Instantiate (itemPrefab);
			
				nROPS.setROPS (InstantiatedSingleton<UserState>.Instance.CurrentUser.CurrentPreset[i]);
				nROPS.name = "R"+ InstantiatedSingleton<UserState>.Instance.CurrentUser.CurrentPreset[i].Id;

				nROPS.transform.SetParent (_p1, false);
				// Slot i is placed at sibling index i + 1, e.g. slot 0 at index 1.
				nROPS.transform.SetSiblingIndex(i + 1);
				nROPS.gameObject.SetActive (true);
                _roListItems.Add(nROPS);
			}
		}
	}

	// Use this for initialization
	void Start () {
        Instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Rewrites the existing items in place, adding items for newly filled slots and removing
    /// items that are left over.
    /// </summary>
    public void Refresh()
    {
        int count = 0;
        for (int i = 0; i < InstantiatedSingleton<UserState>.Instance.CurrentUser.CurrentPreset.Length; i++)
        {
            if (InstantiatedSingleton<UserState>.Instance.CurrentUser.CurrentPreset[i] != null)
            {
                // Example: preset [A, null, B] with one existing item rebinds that item to A. B
                // then needs a second item, created at sibling index 3 and bound again by
                // UpdateROPS below; reused items keep their current position.
                if (count >= _roListItems.Count)
                {
                    RoPresetItem nROPS = Instantiate(itemPrefab);
                    nROPS.setROPS(InstantiatedSingleton<UserState>.Instance.CurrentUser.CurrentPreset[i]);
                    nROPS.transform.SetParent(_p1, false);
                    nROPS.transform.SetSiblingIndex(i + 1);
                    nROPS.gameObject.SetActive(true);
                    _roListItems.Add(nROPS);
                }
                _roListItems[count].UpdateROPS(InstantiatedSingleton<UserState>.Instance.CurrentUser.CurrentPreset[i]);
                _roListItems[count].name = "R" + InstantiatedSingleton<UserState>.Instance.CurrentUser.CurrentPreset[i].Id;
                ++count;
            }
        }
        // Items past the last filled slot are destroyed and removed, always at index count, until
        // exactly count remain.
        while (_roListItems.Count > count)
        {
            Destroy(_roListItems[count].gameObject);
            _roListItems.RemoveAt(count);
        }
    }
}
