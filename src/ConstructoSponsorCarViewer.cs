/*
 * Shows the constructor secondary sponsor's logo as a decal on the car and keeps it current. Awake
 * subscribes to the sponsor controller's constructor-change event. Start paints the decal from
 * SponsorState, or hides the mesh when no constructor sponsor is set. The handler repaints on each
 * change, and OnDestroy removes the subscription.
 */
using UnityEngine;

public class ConstructoSponsorCarViewer : MonoBehaviour
{
    private void Awake()
    {
        IxvoZo.InstantiatedSingleton<SponsorController>.Instance.OnConstructorSponsorChange += SponsorController_Instance_OnConstructorSponsorChange;
    }

    /// <summary>
    /// Enables the renderer without checking IsConstructorSponsorSetted, so it relies on the event
    /// being raised only once a constructor sponsor exists in SponsorState.
    /// </summary>
    private void SponsorController_Instance_OnConstructorSponsorChange()
    {
        GetComponent<MeshRenderer>().enabled = true;

        SponsorItemConf sp = SponsorConfiguration.Instance.GetSponsorById(IxvoZo.InstantiatedSingleton<SponsorState>.Instance.secondarySponsorConstructor.id);
        // Texture and sprite are assigned before BuildDecal so the rebuilt decal uses the new
        // logo.
        GetComponent<Decal>().material.SetTexture("_MainTex", sp.image.texture);
        GetComponent<Decal>().sprite = sp.image;

        DecalBuilder.BuildDecal(GetComponent<Decal>());
    }

    void Start()
    {
        if (IxvoZo.InstantiatedSingleton<SponsorState>.Instance.IsConstructorSponsorSetted)
        {
            GetComponent<MeshRenderer>().enabled = true;
            SponsorItemConf sp = SponsorConfiguration.Instance.GetSponsorById(IxvoZo.InstantiatedSingleton<SponsorState>.Instance.secondarySponsorConstructor.id);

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
        if (IxvoZo.InstantiatedSingleton<SponsorController>.IsInstanced())
        {
            IxvoZo.InstantiatedSingleton<SponsorController>.Instance.OnConstructorSponsorChange -= SponsorController_Instance_OnConstructorSponsorChange;
        }
    }
}
