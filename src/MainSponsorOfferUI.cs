/*
 * Fills one main-sponsor offer card and lets the player sign it. Init stores the offered
 * MainSponsor and fills the texts at once. OnSign raises OnSponsorSigned with that sponsor and
 * then opens the new-sponsor overlay for it.
 */
using PrineFen.Sponsor;
using MellaNo;
using System;
using UnityEngine;
using UnityEngine.UI;
public class MainSponsorOfferUI : MonoBehaviour
{
    [SerializeField] private Text _sponsorName;
    [SerializeField] private Text _expiration;
    [SerializeField] private Text _objectiveQ;
    [SerializeField] private Text _bonusQSC;
    [SerializeField] private Text _bonusQHC;
    [SerializeField] private Text _bonusQRO;

    [SerializeField] private Text _objectiveR;
    [SerializeField] private Text _bonusRSC;
    [SerializeField] private Text _bonusRHC;
    [SerializeField] private Text _bonusRRO;

    [SerializeField] private Image _logo;

    private MainSponsor _sponsor;
    private SponsorSelectionOverlay.SponsorSelectionType _type;

    public event Action<MainSponsor> OnSponsorSigned;

    /// <summary>
    /// Must be called before the card is used, since _Refresh dereferences _sponsor without a null
    /// check.
    /// </summary>
    public void Init(MainSponsor s)
    {
        _sponsor = s;

        _Refresh();
    }

    public void OnSign()
    {
        // With no subscriber nothing happens, not even the overlay.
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
        // Renders as the translated round-left label, a colon and the duration; with a duration of
        // 3 the text is that label followed by ": 3".
        _expiration.text = string.Format("{0}: {1}", Translate.l("Generic.RoundLeft"), _sponsor.duration);

        _objectiveQ.text = _sponsor.qualifyReward.SponsorObjective;
        _bonusQSC.text = IxvoZo.Formatters.KiloFormat(_sponsor.qualifyReward.scReward);

        _objectiveR.text = _sponsor.raceReward.SponsorObjective;
        _bonusRSC.text = IxvoZo.Formatters.KiloFormat(_sponsor.raceReward.scReward);

        _logo.sprite = SponsorConfiguration.Instance.GetSponsorById(_sponsor.icon).image;
    }
}
