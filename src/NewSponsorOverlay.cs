using UnityEngine;

public class NewSponsorOverlay : MellaNo.OverlayScreen, MellaNo.IBackable {

    [SerializeField]
    private UnityEngine.UI.Text _sponsorName;
    [SerializeField]
    private UnityEngine.UI.Text _teamName;
    [SerializeField]
    private UnityEngine.UI.Image _sponsorPhoto;

    private PrineFen.Sponsor.GenericSponsor _sponsor;

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// SetObjectData must be given a GenericSponsor before EnterScreen, which reads its id and
    /// name. Any other type leaves _sponsor null.
    /// </summary>
    public override void SetObjectData(System.Object data)
    {
        _sponsor = (data as PrineFen.Sponsor.GenericSponsor);
    }

    public override void EnterScreen()
    {
        screenType = MellaNo.OverlayScreens.NewSponsorOverlay;
        // The photo comes from the sponsor configuration by id, not from the sponsor object
        // itself.
        _sponsorPhoto.sprite = SponsorConfiguration.Instance.GetSponsorById(_sponsor.id).image;
        _sponsorName.text = _sponsor.name;
        // Requires a current user with a team.
        _teamName.text = IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Name;

        AudioConfiguration.instance.podiumApplause.Play ();
    }

    public override void LeaveScreen()
    {
    }

    public void Back()
    {
        CloseOverlay();
    }
}
