using MellaNo;
using UnityEngine;
using UnityEngine.UI;
using PrineFen.Circuit;

public class SeasonView : NavigationScreen {
    public PlaceHolderUI titlePlaceholder;
    public Transform racesList;
    public Button racePrefab;

	protected override void Awake(){
		base.Awake();

		// The title text can only be set once the placeholder has loaded its prefab.
		titlePlaceholder.eventLoadPlaceHolder += delegate(RectTransform prefab) {
	        Title title = prefab.GetComponent<Title>();
	        title.titleName = Translate.l("Calendar.Title");
	    };

		// One row a race: round, month and circuit; a tap opens the race's circuit detail.
		foreach (CircuitInfo circuit in ChampionshipController.Instance.CircuitsList) {
			Button race = Instantiate(racePrefab);
			race.transform.SetParent(racesList, false);
			race.GetComponentInChildren<Text>().text = string.Format("{0} {1} - {2} - {3}", Translate.l("Generic.Round"), circuit.round, ChampionshipController.Instance.GetMonthStringRace(circuit.round), circuit.circuitName);
			race.onClick.AddListener(() => ScreenManager.Instance.OpenOverlay(OverlayScreens.DetailCircuit, circuit));
		}
	}

	public override void EnterScreen()
	{
		// screenType must be set before the base call finishes setting up the screen.
		screenType = GameScreens.SeasonView;
		// Call base to finish screen setup!
		base.EnterScreen ();
	}

	public override void SetObjectData (object data)
	{
		// here you can recieve the season object
	}

	public override void Back ()
	{
		// here you can return if you dont want to come back to objective screen
		base.Back ();
	}

}
