/*
 * Shows one radio order through a RadioOrderG loaded by a placeholder, scaled up by sizeScale.
 * SetROInfoItem may run before or after the load: the data is stored and applied on load, or
 * applied at once if the RadioOrderG already exists.
 */
using UnityEngine;
using IxvoZo;

public class RoInfoItem : MonoBehaviour {

    public PlaceHolderUI _rogII;

    private ARadioOrder _rogData;
    private RadioOrderG _roG;

    private Vector2 sizeScale = new Vector2(1.2f, 1.2f);

	// Use this for initialization
	void Start () 
    {
	
	}
    private void Awake()
    {
        // Removing first keeps a single subscription of LoadROGII.
        _rogII.eventLoadPlaceHolder -= LoadROGII;
        _rogII.eventLoadPlaceHolder += LoadROGII;
    }

    private void OnDestroy()
    {
        _rogII.eventLoadPlaceHolder -= LoadROGII;
    }

    private void LoadROGII(RectTransform prefab)
    {

        // Includes inactive children; the scale is applied only when both axes exceed 1, so 1 or
        // less leaves them untouched.
        MellaNo.ScalerByRatio[] scalerbyRatios = transform.GetComponentsInChildren<MellaNo.ScalerByRatio>(true);
        
        if (scalerbyRatios != null) {
            if(scalerbyRatios.Length > 0)
            {
                if(sizeScale.x > 1 && sizeScale.y > 1)
                {
                    for(int i = 0; i < scalerbyRatios.Length; i++)
                    {
                        scalerbyRatios[i].SetSizeScaler(sizeScale);
                    }                    
                }
            }
        }

        _roG = prefab.GetComponent<RadioOrderG>();
        _roG.SetRO(_rogData, false);
    }

    public void SetROInfoItem(ARadioOrder data)
    {
        _rogData = data;
        // Before the placeholder has loaded, _roG is null and the data waits for LoadROGII.
        if (_roG != null)
        {
            _roG.SetRO(_rogData, false);
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
