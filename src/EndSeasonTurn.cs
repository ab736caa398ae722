/*
 * Closes a season as a Turn. Play credits a win when the user's team ranks first among
 * constructors, and runs the engineers market, drivers market and teams controllers through their
 * end-of-season steps. It then saves all user state and shows the drivers' championship result.
 * The turn that follows is a FirstTurn.
 */
using DradeVio.TeamMembersMarket;
using DradeVio.Teams;
using MellaNo;
using IxvoZo;

public class EndSeasonTurn : Turn
{
    public EndSeasonTurn()
        : base()
    {
    }

    public override void Init()
    {
        base.Init();
    }

    public override string GetDescription()
    {
        return Translate.l ("Generic.StartSeason");
    }

    protected override Turn CreateNextTurn()
    {
        // Takes TurnController's current turnNumber as is; nothing is incremented here.
        Turn turn = Turn.GetInstance<FirstTurn>(TurnController.Instance.turnNumber);
        return turn;
    }

    public override void Play()
    {
		// At rank 1, an essential championship is recorded as the last one won even if it was won
		// before. SetCurrentChampionshipWin runs only when AddChampionshipWin returns true.
		if (ChampionshipController.Instance.GetUserRankConstructor () == 1)
		{
			if (ChampionshipController.Instance.IsEssential)
				UserState.Instance.CurrentUser.setLastEssentialChamp (ChampionshipController.Instance.championShipID);
    
			if (UserState.Instance.CurrentUser.AddChampionshipWin (ChampionshipController.Instance.championShipID))
				ChampionshipController.Instance.SetCurrentChampionshipWin ();
		}


        // Each controller gets SeasonEnding before the championship count rises and SeasonEnds
        // after it, so these two passes sit on either side of IncreaseNumChampionships.
        EngineersMarketController.Instance.SeasonEnding (EngineersMarketController.Instance.SelectedMarket);
        DriversMarketController.Instance.SeasonEnding (DriversMarketController.Instance.SelectedMarket);
        TeamsController.Instance.SeasonEnding (UserState.Instance.CurrentUser.Team);

        ChampionshipController.Instance.IncreaseNumChampionships (UserState.Instance.CurrentUser.Team);

        EngineersMarketController.Instance.SeasonEnds (EngineersMarketController.Instance.SelectedMarket);
        DriversMarketController.Instance.SeasonEnds (DriversMarketController.Instance.SelectedMarket);
        TeamsController.Instance.SeasonEnds (UserState.Instance.CurrentUser.Team);

        UserState.Instance.SaveAll ();

        ScreenManager.Instance.ChangeScreen(GameScreens.DriversChampionshipResult, false, null, true);
    }
}
