/*
 * Shows the main sponsor's logo as a car decal. Start and the controller's main-sponsor-change
 * event both go through _Refresh, which reads SponsorState each time, so a change that clears the
 * sponsor hides the mesh instead of repainting it.
 */
using UnityEngine;

public class MainSponsorCarViewer : MonoBehaviour
{
    private void Awake()
    {
        // Removing before adding leaves at most one subscription of this handler on the controller
        // event.
        IxvoZo.InstantiatedSingleton<SponsorController>.Instance.OnMainSponsorChange -= SponsorController_Instance_OnMainSponsorChange;
        IxvoZo.InstantiatedSingleton<SponsorController>.Instance.OnMainSponsorChange += SponsorController_Instance_OnMainSponsorChange;
    }

    private void SponsorController_Instance_OnMainSponsorChange()
    {
        _Refresh();
    }

    void Start()
    {
        _Refresh();
    }

    void Update()
    {
    }

    private void OnDestroy()
    {
        if (IxvoZo.InstantiatedSingleton<SponsorController>.IsInstanced())
        {
            IxvoZo.InstantiatedSingleton<SponsorController>.Instance.OnMainSponsorChange -= SponsorController_Instance_OnMainSponsorChange;
        }
    }

    private void _Refresh()
    {
        if (IxvoZo.InstantiatedSingleton<SponsorState>.Instance.IsMainSponsorSetted)
        {
            GetComponent<MeshRenderer>().enabled = true;

            SponsorItemConf sp = SponsorConfiguration.Instance.GetSponsorById(IxvoZo.InstantiatedSingleton<SponsorState>.Instance.mainSponsor.id);

            GetComponent<Decal>().material.SetTexture("_MainTex", sp.image.texture);
            GetComponent<Decal>().sprite = sp.image;

            // Rebuilds the decal after its sprite and material texture are swapped, so the new
            // logo takes effect.
            DecalBuilder.BuildDecal(GetComponent<Decal>());
        }
        else
        {
            GetComponent<MeshRenderer>().enabled = false;
        }
    }
}
