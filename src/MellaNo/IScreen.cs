using MellaNo;

//gestione dello stack delle schermate in piena
namespace MellaNo {
	/// <summary>
	/// Every screen enum starts with NONE, so 0 and default(T) mean no screen.
	/// </summary>
	public enum GameScreens {
		NONE, StartAppMenu, UserRegistration, ChampionshipSelection, Dashboard,
		Drivers, Sponsor, QualifyingOverview, QualifyingResult, RaceOverview,
		RaceResult, ControlPanelQualify, ControlPanelRace, Garage, InfoDriver,
		Market, RadioOrders, DriverAcademy, MarketEngineers, TestDriverChoice,
		MyTeam, MyTeamCarZoom, SeasonView, RanksChampionship, Notifications,
		RacePodium, DriversChampionshipResult, ConstructorsChampionshipResult,
		/// <summary>
		/// StartingGrid is last; appending after it keeps every existing value unchanged.
		/// </summary>
		ConstructorsChampionshipPrize, ComingSoon, FinalCupScreen, StartingGrid
	}

	public interface IBackable
	{
		/// <summary>
		/// Single entry point for a back action, with no parameters or result.
		/// </summary>
		void Back();
	}

	/*
	* MODALS
	*/
	//gestione dello stack delle schermate modali
	public enum ModalScreens {
		NONE, DecisionTimeDriver, BuyAlert,
		SponsorObjectiveResultModal, DecisionTimeWithPortrait,
		GenericMessageModal
	}

	/*
	* OVERLAYS
	*/
	//gestione della visibilitá di alcune schermate in overlay abbinate a
	//determinate schermate di gioco durante la stessa
	//(Es. Circuit View dentro Calendar View)
	public enum OverlayScreens {
		/// <summary>
		/// Values follow declaration order, so inserting a member renumbers every overlay after it.
		/// </summary>
		NONE, PitWallRace, PitWallQual, GarageInfoComponentOverlay, 
		GarageInfoEngineerOverlay, RadioOrderInfoOverlay, 
		RadioOrderQualifyOverlay, RadioOrderSwapOverlay, 
		MarketSpeedUpOverlay, SponsorSelectionOverlay, MarketNewDriverOverlay,
		ContractResponseOverlay, DriverAcademyOverlay, MarketCompareOverlay, 
		Shop, EndMonthReport, Settings, CalendarView, DetailCircuit, 
		RewardsOverlay, TurnsElaps, ChampionshipNewCarOverlay, Credits, NewSponsorOverlay
	}

	/*
	* OVERLAY_UI
	*/
	//gestione delle interfacce che sono sempre a schermo indipendentemente
	//dalla schermata di gioco attiva
	public enum OverUIScreens {
		NONE, MessageOver, LoadingScreen, VideoAdOverUI
	}
}
