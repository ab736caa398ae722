/*
 * Renders one qualifying ranking row: position, driver, team, tyre compound icon, and a lap time
 * measured against the best car passed in with the row data. Init and SetCar both store the car
 * pair and redraw the row.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PrineFen.Teams;
using DradeVio;
using IxvoZo;

namespace DRAVINOR.QualifyingResult {
	public class QualifyingResultRenderer : ItemRank {
		[SerializeField]
		protected Text _pos;
		[SerializeField]
		protected Text _driver;
		[SerializeField]
		protected Text _time;
		[SerializeField]
		protected Text _team;
		[SerializeField]
		protected Image _tyres;

		[SerializeField]
		protected Image _bg;

		[SerializeField]
		protected GameObject _sponsor;

		protected ManagerialCar _bestCar;

		// Use this for initialization
		public override void Init (ItemRankInitData data)
		{
			base.Init(data);
			// The data must be a QualifyingResultData, or the cast throws.
			_bestCar = ((QualifyingResultData)data).bestCar;
			_Refresh();
		}

		protected override void Awake () {
		
		}

		public void SetBgColor(Color color){
			_bg.color = color;
		}

		public void ShowSponsor(bool visible){
			_sponsor.SetActive(visible);
		}

		public void SetCar(QualifyingResultData data){
			_car 				= data.car;
			_bestCar			= data.bestCar;
			_Refresh();
		}

		public override void Select ()
		{
		}

		public override void Unselect ()
		{
		}

		protected override void _Refresh ()
		{
			base._Refresh();
			_pos.text 					= _car.Position.ToString();
			_driver.text 				= _car.Driver.GetFullName(true);
			_team.text 					= _car.TeamRef.Name;
			// A car with a lap shows its gap to the best lap, e.g. 81.234 against 80.000 gives
			// +1.234. A car with no lap (time ≤ 0), or with a gap of exactly zero such as the best
			// car itself, shows its own formatted lap time.
			float time = 0;
			if (_car.BestTimeLap > 0){
				time = _car.BestTimeLap - _bestCar.BestTimeLap;
			}
			if(time != 0){
				_time.text 					= time >= 0 ? "+" : "-";
				_time.text 					+= Mathf.Abs(time).ToString("N3");
			}else{
				_time.text 					= Utils.formatTimeMillis(_car.BestTimeLap);
			}
			var colorData				= TyresConfig.Instance.GetTyresColor(_car.SettedTyres.compound);
			_tyres.sprite				= colorData.sprite;
			_tyres.color 				= colorData.color;
		}
	}

	public class QualifyingResultData : ItemRankInitData {
		public ManagerialCar bestCar;

		public QualifyingResultData(ManagerialCar car, ManagerialCar bCar) : base(car) {
			bestCar = bCar;
		}
	}
}
