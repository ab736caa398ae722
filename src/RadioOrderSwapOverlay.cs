/*
 * Shows a radio order in a swap overlay. SetObjectData stores the order, and each EnterScreen
 * creates a RadioOrderG under _swapList that shows it. Instance is set in Start.
 */
using DradeVio;
using MellaNo;
using IxvoZo;
using UnityEngine;
using UnityEngine.UI;

public class RadioOrderSwapOverlay : OverlayScreen, IBackable
{
    [SerializeField]
    public ARadioOrder _radioorder;
    public Transform _swapList;
    public RadioOrderG itemPrefabROG;
    public static RadioOrderSwapOverlay Instance = null;

    public override void EnterScreen()
    {
        screenType = OverlayScreens.RadioOrderSwapOverlay;

        RadioOrderG roRadioOrderG = Instantiate(itemPrefabROG);
        // Passing false keeps the prefab's local layout values instead of preserving its world
        // position under the list.
        roRadioOrderG.transform.SetParent(_swapList, false);
        roRadioOrderG.SetRO(_radioorder);
    }

    public override void SetObjectData(object data)
    {
        // A non-ARadioOrder argument leaves _radioorder null, which SetRO would then pass to the
        // graphic.
        _radioorder = data as ARadioOrder;
    }

    public override void LeaveScreen()
    {

    }

    void Start ()
    {
        Instance = this;

    }

    void Update ()
    {

    }

    public void Back()
    {
        CloseOverlay();
    }
}
