/*
 * The qualifying leaderboard. When cars load, it builds one ItemRankQual row per car. On each
 * poll, it reassigns the rows to the current ranking, with the first ranked car as the gap
 * reference for every row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class TimeTableQual : TimeTableWidget {
	protected override IEnumerator CheckCarPosition() {
		if(this._onView) {
			// _rankCar[0] is the reference for all rows, so an empty ranking throws here. _ranks
			// must have at least as many rows as _rankCar.
			ManagerialCar bestCar = this._rankCar[0];
			
			for(int i = 0; i < this._rankCar.Count; i++) {
				((ItemRankQual) this._ranks[i]).SetCar(new ItemRankQualData(this._rankCar[i], bestCar));
				// One row is updated per frame, so 20 cars take 20 frames per pass.
				yield return new WaitForEndOfFrame();
			}
			yield break;
		}
		yield break;
	}
	protected override void RaceManagerialManager_Instance_OnCarsLoaded(List<ManagerialCar> cars) {
		ManagerialCar bestCar = cars[0];
		for(int i = 0; i < cars.Count; i++) {
			// Positions start from load order, 1-based.
			cars[i].Position = i + 1;
			GameObject gameObject = GameObject.Instantiate(this._itemPrefab);
			gameObject.transform.SetParent(this._rankList, false);
			gameObject.GetComponent<ItemRankQual>().Init(new ItemRankQualData(cars[i], bestCar));
			this._ranks.Add(gameObject.GetComponent<ItemRankQual>());
		}
	}
	private void Start() {
	}
	private void Update() {
	}
}
