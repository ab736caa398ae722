/*
 * Shows one race leaderboard row: position, driver, last lap time or "DNF", pit stop count, and a
 * gap to a reference car. Init and SetCar store the car and reference car, and then _Refresh
 * writes every text except the gap. The gap is written only by the static
 * ManagerialCar.OnCarPassingSector handler, when this row's own car passes a sector. TimeTableRace
 * sets the reference to the car one place ahead, and to the car itself for the leader.
 */
using System.Text;
using IxvoZo;
using UnityEngine;
using UnityEngine.UI;
public class ItemRankRace : ItemRank {
	[SerializeField]
	protected Text _pos;
	[SerializeField]
	protected Text _driver;
	[SerializeField]
	protected Text _time;
	[SerializeField]
	protected Text _gap;
	[SerializeField]
	protected Text _pits;
	private ManagerialCar _refCar;
	protected override void Awake() {
		base.Awake();
		// Removing the handler before adding it keeps a single subscription if Awake runs again.
		// OnDestroy removes it so the static event stops calling a destroyed row.
		ManagerialCar.OnCarPassingSector -= this.ManagerialCar_OnCarPassingSector;
		ManagerialCar.OnCarPassingSector += this.ManagerialCar_OnCarPassingSector;
	}
	protected override void OnDestroy() {
		base.OnDestroy();
		ManagerialCar.OnCarPassingSector -= this.ManagerialCar_OnCarPassingSector;
	}
	private void ManagerialCar_OnCarPassingSector(ManagerialCar car, int sec) {
		// The event is static and fires for every car, so each row reacts only to its own car.
		if(car == this._car) {
			float d = 0f;
			// The leader, whose reference is itself, and a car with no LastCarLap both reach the
			// else branch, where d is still 0 and the text becomes "+0.000".
			if(this._car.LastCarLap != null && this._car != this._refCar) {
				// A lap-count gap is shown when the reference car is on a later lap, except at
				// sector numSectorOnRace. Example: reference on lap 12, this car on lap 10 gives
				// "+2 Laps".
				if(this._refCar.CurrentLap > this._car.CurrentLap && sec != AppConfiguration.instance.numSectorOnRace) {
					this._gap.text = string.Format("+{0} Laps", this._refCar.CurrentLap - this._car.CurrentLap);
				}
				else {
					// When the two cars' lap progress differs by at most 0.005, a random value
					// from 0.002 to 0.005 is shown instead of a timed gap.
					if(Mathf.Abs(this._refCar.CurrentProgressLap - this._car.CurrentProgressLap) <= 0.005f) {
						d = UnityEngine.Random.Range(0.002f, 0.005f);
					}
					else {
						// Otherwise the gap is the reference car's sector time counter for the
						// sector just passed.
						d = this._refCar.CurrentCarLap.GetSectorTimeCounter(sec);
					}
					StringBuilder stringBuilder = new StringBuilder();
					stringBuilder.Append((d >= 0f) ? "+" : "-");
					stringBuilder.Append(Mathf.Abs(d).ToString("N3"));
					this._gap.text = stringBuilder.ToString();
				}
			}
			else {
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Append((d >= 0f) ? "+" : "-");
				stringBuilder.Append(Mathf.Abs(d).ToString("N3"));
				this._gap.text = stringBuilder.ToString();
			}
		}
	}
	public override void Init(ItemRankInitData data) {
		base.Init(data);
		// data must be an ItemRankRaceData. _refCar is set before _Refresh so the sector handler
		// has a reference.
		this._refCar = ((ItemRankRaceData) data).refCar;
		this._Refresh();
	}
	public void SetCar(ItemRankRaceData data) {
		this._car = data.car;
		this._refCar = data.refCar;
		this._Refresh();
	}
	protected override void Update() {
		base.Update();
	}
	/// <summary>
	/// The gap text is left out here; only the sector handler changes it.
	/// </summary>
	protected override void _Refresh() {
		base._Refresh();
		this._pos.text = this._car.Position.ToString();
		this._driver.text = this._car.Driver.GetFullName(true);
		if(this._car.HasRetired) {
			this._time.text = "DNF";
		}
		else {
			this._time.text = Utils.formatTimeMillis(this._car.LastTimeLap);
		}
		this._pits.text = this._car.PitNum.ToString();
	}
	public override void Select() {
		this._pos.color = Color.black;
		this._driver.color = Color.black;
		this._time.color = Color.black;
		this._gap.color = Color.black;
		this._pits.color = Color.black;
		this._higlight.color = new Color (1f, 1f, 1f, 1f);
	}
	public override void Unselect() {
		this._pos.color = Color.white;
		this._driver.color = Color.white;
		this._time.color = Color.white;
		this._gap.color = Color.white;
		this._pits.color = Color.white;
		this._higlight.color = new Color (1f, 1f, 1f, 0f);
	}
}
public class ItemRankRaceData : ItemRankInitData {
	public ManagerialCar refCar;
	public ItemRankRaceData(ManagerialCar car, ManagerialCar fCar) : base(car) {
		this.refCar = fCar;
	}
}
