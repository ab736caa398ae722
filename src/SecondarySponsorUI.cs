/*
 * Shows the currently signed secondary sponsor for one slot, chosen by the serialized _type, or an
 * empty placeholder. The _sponsor property reads the constructor or pilot sponsor from
 * SponsorState. _Refresh treats that sponsor as set when it exists and has a non-empty name, then
 * fills the body at the preferred height or collapses to the min height captured in Awake.
 * OnFindSponsor opens the selection overlay for the same slot type and refreshes through the
 * callback.
 */
using PrineFen.Sponsor;
using IxvoZo;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SecondarySponsorUI : MonoBehaviour
{
    private LayoutElement _layout;
    private Boolean _isSponsorSetted;
    private Single _minSize;
    private Single _preferredSize;

    [SerializeField] private GameObject _empty;
    [SerializeField] private GameObject _body;
    [SerializeField] private GameObject _spacerHook;

    /// <summary>
    /// Set in the inspector; only CONSTRUCTOR and DRIVERS map to a sponsor, and any other value
    /// leaves the slot permanently empty.
    /// </summary>
    [SerializeField] private SponsorSelectionOverlay.SponsorSelectionType _type;
    [SerializeField] private Text _sponsorName;
    [SerializeField] private Text _expiration;
    [SerializeField] private Text _objective;
    [SerializeField] private Text _bonusSC;
    [SerializeField] private Text _bonusHC;

    [SerializeField] private Image _logo;

    private GenericSponsor _sponsor
    {
        get
        {
            if (_type == SponsorSelectionOverlay.SponsorSelectionType.CONSTRUCTOR)
            {
                return InstantiatedSingleton<SponsorState>.Instance.secondarySponsorConstructor;
            }
            else if (_type == SponsorSelectionOverlay.SponsorSelectionType.DRIVERS)
            {
                return InstantiatedSingleton<SponsorState>.Instance.secondarySponsorPilot;
            }
            else
            {
                return null;
            }
        }
    }

    private void Awake()
    {
        _layout = GetComponent<LayoutElement>();
        _minSize = _layout.minHeight;
        _preferredSize = _layout.preferredHeight;
    }

    private void Start()
    {
        _Refresh();
    }

    private void Update()
    {
    }

    private void _Refresh()
    {
        // A sponsor object whose name is null or empty counts as unset and shows the placeholder
        // just like a null one.
        _isSponsorSetted = _sponsor != null && !String.IsNullOrEmpty(_sponsor.name);
        if (_isSponsorSetted)
        {
            _layout.preferredHeight = _preferredSize;

            _logo.sprite = SponsorConfiguration.Instance.GetSponsorById(_sponsor.id).image;

            _sponsorName.text = _sponsor.name;
            _expiration.text = "[TBL] End of season";

            if (_type == SponsorSelectionOverlay.SponsorSelectionType.CONSTRUCTOR)
            {
                _FillConstructorSponsor();
            }
            else
            {
                _FillDriverSponsor();
            }
        }
        else
        {
            _layout.preferredHeight = _minSize;
        }

        _empty.SetActive(!_isSponsorSetted);
        _spacerHook.SetActive(_isSponsorSetted);
        _body.SetActive(_isSponsorSetted);
    }

    public void OnFindSponsor()
    {
        IxvoZo.Singleton<MellaNo.ScreenManager>.Instance.OpenOverlay(MellaNo.OverlayScreens.SponsorSelectionOverlay, null, null,
                () =>
                {
                    _Refresh();
                }, _type);
    }

    private void _FillConstructorSponsor()
    {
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
