/*
 * Shows qualifying times for one driver. From lap 2 on, each sector crossing posts the gap and
 * lights that sector's bullet. Red-type colouring marks a slower sector, and the other two colours
 * mark an improvement or a sector better than the best race lap's. Update also shows lap time,
 * position and tyre wear. When the car heads for the box, goingOnBoxActivated suppresses sector
 * updates until the car reaches the box, where the gap and bullets are reset.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using PrineFen.TeamMembers;

using UnityEngine.UI;
using IxvoZo;

public class DriverQualView : DriverSessionView {

	public Image[] bullets;

	bool goingOnBoxActivated;

	protected override void ManagerialCar_OnCarPassingSector(ManagerialCar car, int sector) {
		if (_playerCar == car && car.CurrentLap >= 2 && goingOnBoxActivated == false) {

			// Crossing sector 1 starts a new lap, so all bullets are cleared first.
			if (sector == 1) {
				for (int i = 0; i < bullets.Length; i++) {
					bullets[i].enabled = false;
				}
			}

			string sign = string.Empty;
			float diff = car.GetGapOnSector(sector);

			if (diff >= 0) {
				sign += "+";
				// Sector numbers are 1-based, so sector n lights bullets[n - 1].
				bullets[sector - 1].color = bulletFailColor;
                bullets[sector - 1].enabled = true;
			} else {
				sign += "-";
				float best = RaceManagerialManager.Instance.BestRaceLapCar.GetBestTimeOnSector(sector);

				// A time of zero or less means none is recorded and becomes 9999 so it loses the
				// comparison, e.g. best 0 and user 31.2 gives 9999 > 31.2, the best colour.
				if (best <= 0) {
					best = 9999f;
				}

				float user = car.GetBestTimeOnSector(sector);
				if (user <= 0) {
					user = 9999f;
				}

				if (best > user) {
					bullets[sector - 1].color = bulletBestColor;
				} else {
					bullets[sector - 1].color = bulletImproveColor;
				}
                bullets[sector - 1].enabled = true;
			}

			// Three decimals, e.g. diff -0.4567 shows "-0.457".
			sign += Mathf.Abs(diff).ToString("N3");
			_gap.text = sign;
		}
	}

	protected override void ManagerialCar_OnCarPassingStart(ManagerialCar car) {
    }

    protected override void Awake() {
		base.Awake();
		for (int i = 0; i < bullets.Length; i++) {
			bullets[i].enabled = false;
		}
	}

	protected override void Update() {

		if (_playerCar.CurrentLap > 1) {
			_time.text = _playerCar.TimeLap.formatTimeMillis();
		} else {
			_time.text = 0f.formatTimeMillis();
		}


		_pos.text = _playerCar.Position + "°";

		// Wear is taken as a percentage: worn 30 fills the bar to 0.7.
		float per = 100 - _playerCar.SettedTyres.worn;
		_tyresFG.fillAmount = per / 100f;

		if (_playerCar.isGoingBox && goingOnBoxActivated == false) {
			goingOnBoxActivated = true;
		}

		if (_playerCar._isOnBox && goingOnBoxActivated == true) {
			goingOnBoxActivated = false;
			_gap.text = "+0.000";
			for (int i = 0; i < bullets.Length; i++) {
				bullets[i].enabled = false;
			}
		}
	}

}
