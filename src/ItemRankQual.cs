/*
 * Shows one qualifying leaderboard row: position, driver name, best lap, gap to a reference car
 * and whether the car is in the pit box. Init and SetCar both store the row's car and the
 * reference car, then _Refresh rewrites every text. Select and Unselect only change the text
 * colors and the highlight alpha. The reference car comes from ItemRankQualData; TimeTableQual
 * fills it with the first car of the ranking.
 */
using System.Text;
using PrineFen.Garage;
using IxvoZo;
using UnityEngine;
using UnityEngine.UI;
public class ItemRankQual : ItemRank {
	[SerializeField]
	protected Text _pos;
	[SerializeField]
	protected Text _driver;
	[SerializeField]
	protected Text _time;
	[SerializeField]
	protected Text _gap;
	[SerializeField]
	protected Text _state;
	[SerializeField]
	protected ManagerialCar _bestCar;
	public override void Init(ItemRankInitData data) {
		base.Init(data);
		// The cast means data must be an ItemRankQualData. _bestCar is set before _Refresh because
		// the gap calculation reads it.
		this._bestCar = ((ItemRankQualData) data).bestCar;
		this._Refresh();
	}
	public void SetCar(ItemRankQualData data) {
		this._car = data.car;
		this._bestCar = data.bestCar;
		this._Refresh();
	}
	public override void Select() {
		this._pos.color = Color.black;
		this._driver.color = Color.black;
		this._time.color = Color.black;
		this._gap.color = Color.black;
		this._state.color = Color.black;
		this._higlight.color = new Color (1f, 1f, 1f, 1f);
	}
	public override void Unselect() {
		this._pos.color = Color.white;
		this._driver.color = Color.white;
		this._time.color = Color.white;
		this._gap.color = Color.white;
		this._state.color = Color.white;
		this._higlight.color = new Color (1f, 1f, 1f, 0f);
	}
	protected override void _Refresh() {
		base._Refresh();
		this._pos.text = this._car.Position.ToString();
		this._driver.text = this._car.Driver.GetFullName(true);
		this._time.text = Utils.formatTimeMillis(this._car.BestTimeLap);
		// The gap stays 0 while the car has no best lap (BestTimeLap <= 0), so the row shows
		// "+0.000". Example: best 91.250 against a reference of 90.000 gives "+1.250".
		float gap = 0f;
		if(this._car.BestTimeLap > 0f) {
			gap = this._car.BestTimeLap - this._bestCar.BestTimeLap;
		}
		StringBuilder stringBuilder = new StringBuilder();
		// The sign is appended on its own and the absolute value is formatted after it, so a
		// negative gap gets exactly one "-".
		stringBuilder.Append((gap >= 0f) ? "+" : "-");
		stringBuilder.Append(Mathf.Abs(gap).ToString("N3"));
		this._gap.text = stringBuilder.ToString();
		// _isOnBox true shows "Pit"; false shows "Out".
		this._state.text = ((!this._car._isOnBox) ? "Out" : "Pit");
	}
}
public class ItemRankQualData : ItemRankInitData {
	public ManagerialCar bestCar;
	public ItemRankQualData(ManagerialCar car, ManagerialCar bCar) : base(car) {
		this.bestCar = bCar;
	}
}
