/*
 * The race leaderboard. It builds one ItemRankRace row per loaded car. On each poll it reassigns
 * the rows to the current ranking, and each row compares against the car one place ahead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class TimeTableRace : TimeTableWidget {
	protected override IEnumerator CheckCarPosition() {
		if(this._onView) {
			int count = 0;
			for(int i = 0; i < this._rankCar.Count; i++) {
				ManagerialCar refCar;
				// The leader refers to itself, which makes its gap "+0.000". For a ranking A, B, C
				// the references are A→A, B→A and C→B.
				if(i == 0) {
					refCar = this._rankCar[i];
				}
				else {
					refCar = this._rankCar[i - 1];
				}
				((ItemRankRace) this._ranks[i]).SetCar(new ItemRankRaceData(this._rankCar[i], refCar));
				count++;
				// It yields after every third row. With 20 cars there are 6 yields, and the last 2
				// rows finish in the same frame.
				if(count == 3) {
					count = 0;
					yield return new WaitForEndOfFrame();
				}
			}
			yield break;
		}
		yield break;
	}
	protected override void RaceManagerialManager_Instance_OnCarsLoaded(List<ManagerialCar> cars) {
		for(int i = 0; i < cars.Count; i++) {
			ManagerialCar refCar;
			if(i == 0) {
				refCar = cars[i];
			}
			else {
				refCar = cars[i - 1];
			}
			GameObject gameObject = GameObject.Instantiate(this._itemPrefab);
			gameObject.transform.SetParent(this._rankList, false);
			gameObject.GetComponent<ItemRankRace>().Init(new ItemRankRaceData(cars[i], refCar));
			this._ranks.Add(gameObject.GetComponent<ItemRankRace>());
		}
	}
	private void Start() {
	}
	private void Update() {
	}
}
