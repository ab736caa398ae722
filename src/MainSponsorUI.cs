/*
 * Shows the player's current main sponsor, or an empty placeholder, in a layout slot. Awake caches
 * the LayoutElement's min and preferred heights. _Refresh reads SponsorState and either fills the
 * body at the preferred height or shows the empty state at the min height. OnFindSponsor opens the
 * sponsor selection overlay with a callback that re-runs _Refresh.
 */
using PrineFen.Sponsor;
using IxvoZo;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MainSponsorUI : MonoBehaviour
{
    private LayoutElement _layout;
    private Boolean _isSponsorSetted;
    private Single _minSize;
    private Single _preferredSize;

    [SerializeField] private GameObject _empty;
    [SerializeField] private GameObject _body;
    [SerializeField] private GameObject _spacerHook;

    [SerializeField] private Text _sponsorName;
    [SerializeField] private Text _expiration;
    [SerializeField] private Text _objectiveQ;
    [SerializeField] private Text _bonusQ;
    [SerializeField] private Text _objectiveR;
    [SerializeField] private Text _bonusR;

    [SerializeField] private Image _logo;

    private MainSponsor _main
    {
        get
        {
            // Read from SponsorState on every access, so each refresh sees the latest assigned
            // sponsor.
            return InstantiatedSingleton<SponsorState>.Instance.mainSponsor;
        }
    }

    private void Awake()
    {
        _layout = GetComponent<LayoutElement>();
        // Both heights are captured before _Refresh changes preferredHeight, so they keep the
        // values set on the prefab.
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
        _isSponsorSetted = IxvoZo.InstantiatedSingleton<SponsorState>.Instance.IsMainSponsorSetted;
        if (_isSponsorSetted)
        {
            _layout.preferredHeight = _preferredSize;
            _logo.sprite = SponsorConfiguration.Instance.GetSponsorById(_main.id).image;
            _sponsorName.text = _main.name;
            _expiration.text = string.Format("{0}: {1}", Translate.l("Generic.RoundLeft"), _main.turnsLeft);

            _objectiveQ.text = _main.QualifyObjective;
            _bonusQ.text = IxvoZo.Utils.shortFormatCurrency(_main.qualifyReward.scReward);

            _objectiveR.text = _main.RaceObjective;
            _bonusR.text = IxvoZo.Utils.shortFormatCurrency(_main.raceReward.scReward);
        }
        else
        {
            // With a min height of 120 and a preferred height of 300, an empty slot collapses to
            // 120 and grows back to 300 once a sponsor is set.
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
                }, SponsorSelectionOverlay.SponsorSelectionType.MAIN);
    }
}
