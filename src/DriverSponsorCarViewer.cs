/*
 * Shows the driver secondary sponsor's logo as a car decal, reading secondarySponsorPilot from
 * SponsorState. Awake subscribes to the controller's driver-change event. Start paints the decal
 * when a driver sponsor is set and hides the mesh otherwise. Each event repaints it, and OnDestroy
 * unsubscribes.
 */
using UnityEngine;

public class DriverSponsorCarViewer : MonoBehaviour
{
    private void Awake()
    {
        IxvoZo.InstantiatedSingleton<SponsorController>.Instance.OnDriverSponsorChange += SponsorController_Instance_OnDriverSponsorChange;
    }

    private void SponsorController_Instance_OnDriverSponsorChange()
    {
        // Turns the mesh on unconditionally, so it depends on the event firing only after a driver
        // sponsor has been assigned.
        GetComponent<MeshRenderer>().enabled = true;

        SponsorItemConf sp = SponsorConfiguration.Instance.GetSponsorById(IxvoZo.InstantiatedSingleton<SponsorState>.Instance.secondarySponsorPilot.id);
        GetComponent<Decal>().material.SetTexture("_MainTex", sp.image.texture);
        GetComponent<Decal>().sprite = sp.image;

        DecalBuilder.BuildDecal(GetComponent<Decal>());
    }

    void Start()
    {
        if (IxvoZo.InstantiatedSingleton<SponsorState>.Instance.IsDriverSponsorSetted)
        {
            GetComponent<MeshRenderer>().enabled = true;
            SponsorItemConf sp = SponsorConfiguration.Instance.GetSponsorById(IxvoZo.InstantiatedSingleton<SponsorState>.Instance.secondarySponsorPilot.id);

            GetComponent<Decal>().material.SetTexture("_MainTex", sp.image.texture);
            GetComponent<Decal>().sprite = sp.image;

            DecalBuilder.BuildDecal(GetComponent<Decal>());
        }
        else
        {
            GetComponent<MeshRenderer>().enabled = false;
        }
    }

    void Update()
    {
    }

    private void OnDestroy()
    {
        // Checked first so teardown only touches Instance while the controller singleton reports
        // it exists.
        if (IxvoZo.InstantiatedSingleton<SponsorController>.IsInstanced())
        {
            IxvoZo.InstantiatedSingleton<SponsorController>.Instance.OnDriverSponsorChange -= SponsorController_Instance_OnDriverSponsorChange;
        }
    }
}
