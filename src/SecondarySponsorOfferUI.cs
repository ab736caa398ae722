/*
 * Fills one secondary sponsor offer card, for either a constructor or a driver slot, and lets the
 * player sign it. Init stores the sponsor and slot type and fills the texts. _Refresh sets the
 * name, end-of-season label and logo, then hands the objective and bonus to the fill method
 * matching the type. OnSign raises OnSponsorSigned and opens the new-sponsor overlay.
 */
using PrineFen.Sponsor;
using MellaNo;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SecondarySponsorOfferUI : MonoBehaviour
{
    [SerializeField] private Text _sponsorName;
    [SerializeField] private Text _expiration;
    [SerializeField] private Text _objective;
    [SerializeField] private Text _bonusSC;
    [SerializeField] private Text _bonusHC;

    [SerializeField] private Image _logo;

    private GenericSponsor _sponsor;
    private SponsorSelectionOverlay.SponsorSelectionType _type;

    public event Action<GenericSponsor> OnSponsorSigned;

    public void Init(GenericSponsor s, SponsorSelectionOverlay.SponsorSelectionType t)
    {
        _sponsor = s;
        // NONE is treated as CONSTRUCTOR, so an untyped caller gets the constructor layout.
        _type = t == SponsorSelectionOverlay.SponsorSelectionType.NONE ? SponsorSelectionOverlay.SponsorSelectionType.CONSTRUCTOR : t;

        _Refresh();
    }

    public void OnSign()
    {
        if (OnSponsorSigned != null)
        {
            OnSponsorSigned(_sponsor);
            IxvoZo.Singleton<ScreenManager>.Instance.OpenOverlay(OverlayScreens.NewSponsorOverlay, _sponsor);
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void _Refresh()
    {
        _sponsorName.text = _sponsor.name;
        _expiration.text = Translate.l("sponsor.endOfSeason");
        _logo.sprite = SponsorConfiguration.Instance.GetSponsorById(_sponsor.icon).image;

        // Any other type, such as MAIN, leaves the objective and bonus texts unchanged.
        if (_type == SponsorSelectionOverlay.SponsorSelectionType.CONSTRUCTOR)
        {
            _FillConstructorSponsor();
        }
        else if (_type == SponsorSelectionOverlay.SponsorSelectionType.DRIVERS)
        {
            _FillDriverSponsor();
        }
    }

    private void _FillConstructorSponsor()
    {
        // The cast throws InvalidCastException if the sponsor is of another type, so the type
        // passed to Init must match the sponsor's runtime type.
        SecondarySponsorConstructor sc = (SecondarySponsorConstructor)_sponsor;
        _objective.text = sc.SeasonObjective;
        _bonusSC.text = IxvoZo.Utils.shortFormatCurrency(sc.seasonReward.scReward);
    }

    private void _FillDriverSponsor()
    {
        SecondarySponsorPilot sp = (SecondarySponsorPilot)_sponsor;
        _objective.text = sp.SeasonObjective;
        _bonusSC.text = IxvoZo.Utils.shortFormatCurrency(sp.seasonReward.scReward);
    }
}
