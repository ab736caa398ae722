/*
 * First step of the four-turn cycle: it names the season phase and adds the user's team test
 * drivers on Play. It then hands over to SecondTurn, or to an EndSeasonTurn numbered 0 once the
 * championship reports that the season has ended.
 */
using PrineFen.Teams;
using DradeVio.Teams;
using IxvoZo;

public class FirstTurn : Turn
{
    public FirstTurn() : base()
    {
    }

    /// <summary>
    /// Turn.GetInstance calls Init before it assigns numTurn, so numTurn is still 0 here.
    /// </summary>
    public override void Init()
    {
        base.Init();
    }

    public override string GetDescription()
    {
        if (InstantiatedSingleton<ChampionshipController>.Instance.IsSeasonEnded)
            return Translate.l("Generic.EndSeason");
        else if (numTurn <= 1)
            return Translate.l("Generic.StartSeason");
        else
            return Translate.l("Generic.NextRound");
    }

    protected override Turn CreateNextTurn()
    {
        Turn t;
        if (InstantiatedSingleton<ChampionshipController>.Instance.IsSeasonEnded)
            t = Turn.GetInstance<EndSeasonTurn>(0);
        else
            t = Turn.GetInstance<SecondTurn>(numTurn + 1);

        return t;
    }

    public override void Play()
    {
        _canGoToNextTurn = false;
        InstantiatedSingleton<TeamsController>.Instance.AddFirstTestDriver(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team);
        InstantiatedSingleton<TeamsController>.Instance.AddSecondTestDriver(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team);
        // Advancing is allowed only when CheckActions returns false and the turn is within the
        // preseason count; otherwise the flag stays false.
        if (!InstantiatedSingleton<TurnController>.Instance.CheckActions())
            if (numTurn <= InstantiatedSingleton<ChampionshipController>.Instance.numTurnsPreseason)
                _canGoToNextTurn = true;
            else
                _canGoToNextTurn = false;
    }
}
