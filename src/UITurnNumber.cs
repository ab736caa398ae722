/*
 * Keeps a Text label showing the current turn number and the turns left to the end of the month.
 * The label is set in Start and again on every turn change event from TurnController.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PrineFen;

[RequireComponent(typeof(Text))]
public class UITurnNumber : MonoBehaviour {
	private Text turnnumber;
	// Use this for initialization
	void Start () {
		turnnumber = GetComponent<Text>();
		IxvoZo.InstantiatedSingleton<TurnController>.Instance.changeTurnEvent += ChangeTurn;

		turnnumber.text = "Turno: " + IxvoZo.InstantiatedSingleton<TurnController>.Instance.turnNumber + " Numero di turni alla fine del mese:" + IxvoZo.InstantiatedSingleton<ChampionshipController>.Instance.numTurnsToEndMonth;
	}

	void ChangeTurn(Turn turn) {
		turnnumber.text = "Turno: " + IxvoZo.InstantiatedSingleton<TurnController>.Instance.turnNumber + " Numero di turni alla fine del mese:" + IxvoZo.InstantiatedSingleton<ChampionshipController>.Instance.numTurnsToEndMonth;
	}

	void OnDestroy() {
		// Only unsubscribes when IsInstanced reports a TurnController instance.
		if(IxvoZo.InstantiatedSingleton<TurnController>.IsInstanced())
			IxvoZo.InstantiatedSingleton<TurnController>.Instance.changeTurnEvent -= ChangeTurn;
	}
}
