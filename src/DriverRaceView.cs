/*
 * Shows race data for one player car chosen by playerRef. On each sector crossing it shows the gap
 * to the car one place ahead, comparing that sector of both cars' current laps. On each start-line
 * crossing it compares the car's position with the last recorded one and posts a message for
 * places gained or lost. Update switches to a retired layout once and then stops updating.
 * Otherwise it shows the finished layout when the car ends, and while racing it refreshes the base
 * stats plus the behaviour and pit icons.
 */
using UnityEngine;
using PrineFen.TeamMembers;

using UnityEngine.UI;

using MellaNo;
using IxvoZo;

// Driver data view sticky header

public class DriverRaceView : DriverSessionView {

    [SerializeField]
    GameObject _endRaceD;
    [SerializeField]
    GameObject _timePanel;
    [SerializeField]
    GameObject _notPit;
    [SerializeField]
    GameObject _retiredG;
    [SerializeField]
    GameObject _driverG;
    [SerializeField]
    Image _notBeh;

    const float POS_CHECK_CAP = 5f;

    ManagerialCar _refCar;

    DriverBehaviorType _cT;

    int _lastPos;

    float _timePosCheck;
 
    bool _dontUpdate;

    protected override void Awake() {
        base.Awake();
        _refCar = RaceManagerialManager.Instance.GetPlayerCar(playerRef);
        // Records the starting position so the first start-line crossing has something to compare
        // against.
        _lastPos = _refCar.Position;
    }

    protected override void ManagerialCar_OnCarPassingSector(ManagerialCar car, int sector) {
        if (_playerCar == car && car.Position > 1) {
            string sign = string.Empty;

            var cars = RaceManagerialManager.Instance.GetPartialRank();
            // Positions are 1-based and the partial rank is indexed from 0, so position 3 reads
            // index 1, the car in second; the Position > 1 check keeps the leader out.
            ManagerialCar auxCar = cars[car.Position - 2];

            // Positive means slower than the car ahead in that sector, e.g. 24.310 against 24.100
            // shows "+0.210".
            float diff = car.CurrentCarLap.GetSectorTime(sector) - auxCar.CurrentCarLap.GetSectorTime(sector);

            if (diff >= 0) {
                sign += "+";
            } else {
                sign += "-";
            }

            sign += Mathf.Abs(diff).ToString("N3");
            _gap.text = sign;
        }

    }

    protected override void ManagerialCar_OnCarPassingStart(ManagerialCar car) {
        if (_playerCar == car) {
            int currentPosition = _refCar.Position;

            // Zero is treated as "not yet recorded" and adopts the current position without a
            // message.
            if (_lastPos == 0) {
                _lastPos = currentPosition;
            }

            if (currentPosition != _lastPos) {

                // A lower number is a better place, e.g. moving from 5 to 3 reports 2 positions
                // gained.
                if (_lastPos > currentPosition) {
                    _controlPanel.ShowOvertakeMessage(Translate.lf("Events.GainPostion", _driverName.text, _lastPos - currentPosition));
                } else {
                    // A loss is reported only while the car is not last, e.g. dropping to 20th in
                    // a 20-car field posts nothing.
                    if (currentPosition < RaceManagerialManager.Instance.numCars) {
                        var cars = RaceManagerialManager.Instance.GetPartialRank();
                        ManagerialCar auxCar = cars[currentPosition];
                        _controlPanel.ShowOvertakeMessage(Translate.lf("Events.LosePositions", _driverName.text, currentPosition - _lastPos));
                    }
                }

                _lastPos = currentPosition;
            }
        }

    }

    protected override void Update() {
        if (_dontUpdate == true) {
            return;
        }
        
        if (_refCar == null) {
            _refCar = RaceManagerialManager.Instance.GetPlayerCar(playerRef);
        }

        // Retired: hides behaviour, pit, tyre and position UI, shows the retired panel and sets
        // _dontUpdate so this runs once and the panel stays frozen.
        if (_refCar.HasRetired) {
            _notBeh.enabled = false;
            _notPit.SetActive(false);
            _tyresBG.transform.parent.gameObject.SetActive(false);
            _retiredG.SetActive(true);
            _driverG.SetActive(false);
            _pos.gameObject.SetActive(false);
            _dontUpdate = true;
        } else {

            if (_refCar.HasEnded) {
                _endRaceD.SetActive(true);
                _timePanel.SetActive(false);
                base.Update();

            } else {
                base.Update();
                _ShowStatusIcons();
            }
        }
        
    }

    void _ShowStatusIcons() {
        // The icon sprite is reloaded only when the behaviour type changes.
        if (_cT != _refCar.DriverBehavior.Type) {
            _cT = _refCar.DriverBehavior.Type;
            _notBeh.sprite = AppConfiguration.instance.GetDriverBehaviorIcon(_cT);
        }

        _notPit.SetActive(_refCar.isGoingBox);
    }
}
