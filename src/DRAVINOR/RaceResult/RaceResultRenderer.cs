/*
 * Renders one row of the race result table. Init takes the car from the base data and the
 * reference car from RaceResultData; SetCar replaces both. Each then calls _Refresh, which writes
 * the position, name, team, the championship points for that position and a time column. The time
 * column first compares lap counts with the reference car, then shows DNF, a lap deficit, the
 * reference car's own total time or a signed gap to it.
 */
using UnityEngine;
using UnityEngine.UI;
using IxvoZo;
using PrineFen;
using PrineFen.TeamMembers;

namespace DRAVINOR.RaceResult
{
    public class RaceResultRenderer : ItemRank
    {
        [SerializeField]
        protected Text _pos;
        [SerializeField]
        protected Text _driver;
        [SerializeField]
        protected Text _time;
        [SerializeField]
        protected Text _team;
        [SerializeField]
        protected Text _points;
        [SerializeField]
        protected Image _bg;
        [SerializeField]
        protected Image _fastestLap;
        [SerializeField]
        protected GameObject _sponsor;

        private ManagerialCar _refCar;

        public override void Init(ItemRankInitData data)
        {
            base.Init(data);
            // data must be a RaceResultData, otherwise the cast yields null and _Refresh fails on
            // _refCar.
            _refCar = (data as RaceResultData).refCar;
            _Refresh();
        }

        public void SetBgColor(Color color)
        {
            _bg.color = color;
        }

        public void ShowSponsor(bool visible)
        {
            _sponsor.SetActive(visible);
        }

        public void SetCar(RaceResultData data)
        {
            _car = data.car;
            _refCar = data.refCar;

            _Refresh();
        }

        public void SetFastestLap (bool val)
        {
            _fastestLap.gameObject.SetActive(val);
        }

        public override void Select()
        {

        }

        public override void Unselect()
        {

        }

        protected override void _Refresh()
        {
            base._Refresh();

            _pos.text = _car.Position.ToString();
            _driver.text = _car.Driver.GetFullName(true);
            _team.text = _car.TeamRef.Name;
            _points.text = InstantiatedSingleton<ChampionshipController>.Instance.GetRacePoints(_car.Position).ToString();
            
            if(_refCar.CurrentLap > _car.CurrentLap)
            {
                if(_car.HasRetired)
                {
                    _time.text = "DNF";
                }
                else
                {
                    // E.g. the reference car is on lap 50 and this car on lap 48, so the row shows
                    // +2 Laps.
                    _time.text = "+" + (_refCar.CurrentLap - _car.CurrentLap) + " Laps";
                }
            }
            else
            {
                if(_car.HasRetired)
                {
                    _time.text = "DNF";
                }
                else
                {
                    _time.text = Utils.formatTimeMillis(_car.TotalTime);
                
                    // Only the reference car keeps its absolute time, and every other car
                    // overwrites it with the gap.
                    if(_car != _refCar)
                    {
                        // E.g. 5412.25 against 5400.5 gives a diff of 11.75 and the text +11.750.
                        // N3 may also add culture-specific group separators once gaps reach 1000.
                        float diff = _car.TotalTime - _refCar.TotalTime;
                        _time.text = diff >= 0.0f ? "+" : "-";
                        _time.text += Mathf.Abs(diff).ToString("N3");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Carries, besides the car, the reference car that the row's laps and total time are measured
    /// against.
    /// </summary>
    public class RaceResultData : ItemRankInitData
    {
        public ManagerialCar refCar;

        public RaceResultData (ManagerialCar car, ManagerialCar fCar) : base(car)
        {
            refCar = fCar;
        }
    }
}
