/*
 * Builds the qualifying results screen once in Awake by ranking all race cars, with one
 * QualifyingResultRenderer per car compared against the fastest car. On confirmation it records
 * any pole position for the player and shows the sponsor objective result if a main sponsor is
 * set. It then loads the race scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DradeVio;
using DradeVio.Teams;
using DradeVio.EventSystem;

using PrineFen.Teams;
using IxvoZo;
using DG.Tweening;

using MellaNo;
using DRAVINOR.QualifyingResult;


public class QualifyingResult : NavigationScreen {
	[SerializeField]
	private Text _cName;
	[SerializeField]
	private Text _round;

	[SerializeField]
	private Image _tierLogo;

	[SerializeField]
	private GameObject _itemPrefab;
	[SerializeField]
	private Transform _rankList;

	[SerializeField]
	protected Color _playerColor;
	[SerializeField]
	protected Color _evenColor;
	[SerializeField]
	protected Color _oddColor;

	protected override void Awake ()
	{
		base.Awake ();
		List<ManagerialCar> list = new List<ManagerialCar>();
		list.AddRange(SceneSingleton<RaceManagerialManager>.Instance.Cars);
		// Sorts by ascending best lap, with cars that have no lap (≤ 0) pushed to the end and left
		// equal among themselves. For example, laps 81.2, 0 and 80.5 sort as 80.5, 81.2, 0 and get
		// positions 1, 2 and 3.
		list.Sort((x, y) => {
			if(x.BestTimeLap <= 0 && y.BestTimeLap <= 0){
				return 0;
			}else if (x.BestTimeLap <= 0) {
				return 1;
			}else if (y.BestTimeLap <= 0) {
				return -1;
			}
			return x.BestTimeLap.CompareTo(y.BestTimeLap);
		});
		for(int i = 0; i < list.Count; i++){
			list[i].Position = i + 1;
			GameObject go = Instantiate(_itemPrefab);
			go.transform.SetParent(_rankList, false);
			QualifyingResultRenderer car = go.GetComponent<QualifyingResultRenderer>();
			car.Init(new QualifyingResultData(list[i], list[0]));
			// Rows alternate even and odd colours by index, and the player's car then overrides
			// either with the player colour.
			if(i % 2 == 0){
				car.SetBgColor(_evenColor);
			}else{
				car.SetBgColor(_oddColor);
			}
			if(list[i].isPlayerCar){
				car.SetBgColor(_playerColor);
			}
			// The sponsor marker goes on the row whose position equals the sponsor's qualifying
			// reward minPos.
			car.ShowSponsor(SponsorState.Instance.mainSponsor != null && SponsorState.Instance.mainSponsor.qualifyReward.minPos == i + 1);
		}

		_cName.text 			= ChampionshipController.Instance.NextCircuit.circuitName;
		_round.text 			= string.Format("{0} {1}", Translate.l("Generic.Race"), ChampionshipController.Instance.NextCircuit.round.ToString());
		_tierLogo.sprite 	= TeamToolbox.Instance.GetTierLogo(UserState.Instance.CurrentUser.Team.Tier);
	}

	public override void EnterScreen ()
	{
		AudioConfiguration.instance.postrace.Play();
		screenType = GameScreens.QualifyingResult;
		base.EnterScreen();
	}

	public override void LeaveScreen (GameScreens newOne)
	{
		AudioConfiguration.instance.postrace.Stop(0);
		base.LeaveScreen (newOne);
	}

	public override void Refresh ()
	{

	}

	//Check if a SponsorObjective is achieved for the currentTurn

	public void CheckSponsorObjective(){
		// Pole positions are counted on every call, so a second call would count them again. The
		// race scene loads either directly or from the sponsor modal's callback.
		CheckQualyPosition();
		if(SponsorState.Instance.IsMainSponsorSetted){
			var sponsorObjectiveResultModalVO = new DRAVINOR.SponsorObjectiveResultModal.SponsorObjectiveResultModalVO(
				PrineFen.RewardAndObjectiveType.Qualy,
				SceneSingleton<RaceManagerialManager>.Instance.PlayerCar1, 
				SceneSingleton<RaceManagerialManager>.Instance.PlayerCar2);
				ScreenManager.Instance.OpenModal(ModalScreens.SponsorObjectiveResultModal, sponsorObjectiveResultModalVO, ()=>{
					OnConfirm();
				});
		}else{
			OnConfirm();
		}
	}

	private void CheckQualyPosition(){
		// Reads pos from QualResult rather than the Position set in Awake, and adds one pole for
		// each player car listed at position 1.
		foreach (var car in SceneSingleton<RaceManagerialManager>.Instance.QualResult) {
			if(car.car == SceneSingleton<RaceManagerialManager>.Instance.PlayerCar1.GarageCar || car.car == SceneSingleton<RaceManagerialManager>.Instance.PlayerCar2.GarageCar){
				if(car.pos == 1){
					InstantiatedSingleton<TeamsController>.Instance.IncreasePolePositions(UserState.Instance.CurrentUser.Team, UserState.Instance.CurrentUser.Team.Tier);
				}
			}
		}
	}

	public void ShowRaceOverview(){
		this.GoTo(MellaNo.GameScreens.RaceOverview.ToString());
	}
	public void OnConfirm(){
		LoadingScreenManager.LoadScene(SceneIndexMap.Race);
	}
}
