/*
 * Sets this object's Text to the current championship name once, in `Start`.
 */
using UnityEngine;
using UnityEngine.UI;
using IxvoZo;

public class UIChampionshipName : MonoBehaviour {

    private Text championshipName;


	void Start () {
        championshipName = GetComponent<Text>();
        championshipName.text = InstantiatedSingleton<ChampionshipController>.Instance.championShipName;
	}
}
