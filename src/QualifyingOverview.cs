/*
 * Drives the pre-qualifying overview screen. On entry it starts the prerace music, clears the
 * navigation stack and decides whether the radio orders button is shown. It then fills in the
 * circuit, round, lap count, weather animation and main sponsor objective. On a tutorial first
 * launch it also opens the startup tooltip. GoToQual moves on to the qualifying control panel,
 * while LoadRO opens radio orders and keeps this screen from being destroyed when it leaves.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using IxvoZo;
using DradeVio;
using PrineFen.Teams;
using DG.Tweening;


using MellaNo;
using DradeVio.EventSystem;

public class QualifyingOverview : NavigationScreen {
	[SerializeField]
	private Text circuitName;
	[SerializeField]
	private Text round;
	[SerializeField]
	private Text trait;
	[SerializeField]
	private Text laps;
	[SerializeField]
	private Animator _meteoIcon;
	[SerializeField]
	private Text sponsorObj;
	[SerializeField]
	private Text sponsorBonus;
	[SerializeField]
	private GameObject roButton;


	private string currentMeteoEvent;

	public override void EnterScreen ()
	{
		AudioConfiguration.instance.prerace.Play();
		screenType = GameScreens.QualifyingOverview;
		NavigationScreen.stackScreens.Clear();
		base.EnterScreen ();
		if(IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.TutorialActive){
			// During the tutorial the button only appears once the team has more than one race and
			// it is not the first launch; outside the tutorial it is always shown.
			roButton.SetActive(IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.NumRaces > 1 && !IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.FirstLaunch);
		}else{
			roButton.SetActive(true);
		}
		Refresh ();
		if(IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.NumRaces <= 1 && IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.FirstLaunch && IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.TutorialActive){
			StartupMessage();
		}
	}

	public override void LeaveScreen (GameScreens newOne)
	{
		AudioConfiguration.instance.prerace.Stop(0);
		base.LeaveScreen (newOne);
	}

	//Mostra il messaggio iniziale all'avvio
	private void StartupMessage(){
		List<TooltipPopup> list 	= TooltipController.Instance.GetTTPPFromScreen("QualifyingOverview");
		// Takes the first popup flagged Startup for this screen; the code expects one to exist,
		// since its Id is read directly.
		TooltipPopup startupMessage 	= list.Find(x => x.Startup == true);
		TooltipController.Instance.CreatePopup(startupMessage.Id,null,null);	}

	public override void Refresh ()
	{

		//setta l'icona del meteo
		if(MeteoEventSystem.Instance.currEvent != null){
			var path = string.Format("Sprites/UI/{0}-icon", MeteoEventSystem.Instance.currEvent.eventName.ToLower());
			var sprite 			= SpritesCache.Instance.GetItemWithKey(path);
			// The animator is triggered only when the lower-cased event name differs from the last
			// one shown, so repeated refreshes under the same weather do not restart the
			// animation.
			if(currentMeteoEvent == null || currentMeteoEvent != MeteoEventSystem.Instance.currEvent.eventName.ToLower()){
				currentMeteoEvent = MeteoEventSystem.Instance.currEvent.eventName.ToLower();
				_meteoIcon.SetTrigger(MeteoEventSystem.Instance.currEvent.eventName.ToLower());
			}
		}

		var raceManager			= IxvoZo.SceneSingleton<RaceManagerialManager>.Instance;

		circuitName.text 		= ChampionshipController.Instance.NextCircuit.circuitName;
		laps.text				= raceManager.numLaps.ToString();
		round.text 				= string.Format("{0} {1}", Translate.l("Generic.Race"), ChampionshipController.Instance.NextCircuit.round.ToString());
		bool isSetted 			= SponsorState.Instance.IsMainSponsorSetted;
		if(isSetted){
			sponsorObj.text 		= SponsorState.Instance.mainSponsor.QualifyObjective;
			sponsorBonus.text 		= Formatters.KiloFormat(SponsorState.Instance.mainSponsor.qualifyReward.scReward);
		}else{
			// Without a main sponsor the bonus reads 0 and the objective a slash.
			sponsorBonus.text 		= "0";
			sponsorObj.text 		= "/";
		}
	}
					
	public void GoToQual(){
		this.destroyWhenLeaves = true;
		NavigationScreen.stackScreens.Clear();
		ScreenManager.Instance.ChangeScreen(MellaNo.GameScreens.ControlPanelQualify, false);
	}

	public void LoadRO(){
		this.destroyWhenLeaves = false;
		ScreenManager.Instance.ChangeScreen(GameScreens.RadioOrders,false,GameScreens.QualifyingOverview);
	}

}
