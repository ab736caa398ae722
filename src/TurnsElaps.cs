/*
 * Overlay that fast-forwards the championship turn by turn. It shows the tier, championship name,
 * current round out of total, month, and race, team and prize figures. Entering starts a coroutine
 * that advances at least one turn and refreshes the labels after each step. It pauses between
 * steps, then saves asynchronously and closes. Skip shortens later pauses and starts a wait that
 * closes the overlay once _isAnimating clears.
 */
using System.Collections;
using PrineFen.Teams;
using MellaNo;
using DRAVINOR.GenericModalMessage;
using IxvoZo;
using UnityEngine;
using UnityEngine.UI;

public class TurnsElaps : OverlayScreen, IBackable
{
    [SerializeField][Header ("Header Section")]
    private Text _title;
    [SerializeField]
    private Text _subTitle;
    [SerializeField]
    private Image _tierLogo;

    [SerializeField][Header("Body Section")][Space(10)]
    private Text _currentRound;
    [SerializeField]
    private Text _totalRounds;
    [SerializeField]
    private Text _month;

    [SerializeField][Space (10)][Header ("Footer Section")]
    private Text _champTitle;
    [SerializeField]
    private Text _racesNum;
    [SerializeField]
    private Text _teamsNum;
    [SerializeField]
    private Text _prizeValue;

    private bool _isAnimating;
    /// <summary>
    /// Pause in seconds between turn steps. Each wait reads it anew, so Skip's 0.1 applies from the
    /// next pause.
    /// </summary>
    private float _animTime = 0.5f;

    void Awake () {
    }

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }

    public override void EnterScreen()
    {
        screenType = OverlayScreens.TurnsElaps;

        _Refresh ();

        // Stops any earlier count before starting a new one, so two loops never advance turns
        // together.
        StopAllCoroutines ();
        StartCoroutine (_StartTurnCount ());
    }

    /// <summary>
    /// Stopping coroutines here ends both the count and a pending Skip wait.
    /// </summary>
    public override void LeaveScreen()
    {
        StopAllCoroutines ();
    }

    // ========================
    // ACTIONS
    // ========================

    public void Skip()
    {
        _animTime = 0.1f;
        StartCoroutine (_WaitAnimAndClose ());
    }

    public void Back()
    {
        CloseOverlay();
    }

    // ========================
    // SUPPORT
    // ========================

    private void _Refresh()
    {
        // Header
        _title.text = AppConfiguration.instance.GetTierName (UserState.Instance.CurrentUser.Team.Tier);
        // One championship name fills both the subtitle and the footer title.
        string tName = _subTitle.text = InstantiatedSingleton<ChampionshipController>.Instance.championShipName;
        _champTitle.text = tName;
        _tierLogo.sprite = InstantiatedSingleton<TeamToolbox>.Instance.GetTierLogo (UserState.Instance.CurrentUser.Team.Tier);

        // Body
        int myTurn = InstantiatedSingleton<TurnController>.Instance.currTurn.numTurn;
        // The shown round is capped at the total, so turn 12 of 10 shows 10. The month is still
        // looked up from the uncapped turn.
        if (myTurn > InstantiatedSingleton<ChampionshipController>.Instance.totalNumTurns)
            myTurn = InstantiatedSingleton<ChampionshipController>.Instance.totalNumTurns;

        _currentRound.text = myTurn.ToString();
        _totalRounds.text = InstantiatedSingleton<ChampionshipController>.Instance.totalNumTurns.ToString();
        _month.text = InstantiatedSingleton<ChampionshipController>.Instance.GetMonthStringForTurn (InstantiatedSingleton<TurnController>.Instance.currTurn.numTurn);

        //Footer
        _racesNum.text = InstantiatedSingleton<ChampionshipController>.Instance.numRaces.ToString();
        _teamsNum.text = InstantiatedSingleton<ChampionshipController>.Instance.numTeams.ToString();
        // Shown in short form, so a reward of 250000 reads "250k".
        _prizeValue.text = Formatters.KiloFormat (InstantiatedSingleton<ChampionshipController>.Instance.raceReward);
    }

    private IEnumerator _StartTurnCount()
    {
        _isAnimating = true;

        yield return new WaitForSeconds(_animTime);

        // The first advance is unconditional; later ones continue only while the current turn
        // reports CanGoToNextTurn.
        InstantiatedSingleton<TurnController>.Instance.NextTurn ();
        _Refresh ();

        yield return new WaitForSeconds(_animTime);

        while (InstantiatedSingleton<TurnController>.Instance.currTurn.CanGoToNextTurn)
        {
            InstantiatedSingleton<TurnController>.Instance.NextTurn ();
            _Refresh ();

            yield return new WaitForSeconds(_animTime);
        }
        // Saving starts after the last advance, before the overlay closes.
        AppController.Instance.StartSaveStateAsync ();

        Back ();
    }

    private IEnumerator _WaitAnimAndClose()
    {
        while (_isAnimating)
        {
            yield return new WaitForEndOfFrame();
        }

        Back ();
    }
}
