using UnityEngine;
using UnityEngine.UI;

namespace DRAVINOR.PitWallQual
{
    public class PitWallQualLapTimeRenderer : MonoBehaviour
    {
        [SerializeField]
        private Text        lapTimeValue;
		[SerializeField]
		private Image		tyresIcon;
        [SerializeField]
        private Text        powerDistributionValue;
        [SerializeField]
        private Text        aerodynamicsValue;

        private ManagerialCar _dataManagerialCar;
        private CarLog _dataCarLog;

        /// <summary>
        /// Live-car view used in qualifying. This and DataCarLog each overwrite all four fields, so
        /// the last one set is shown.
        /// </summary>
        public ManagerialCar DataManagerialCar
        {
            get { return _dataManagerialCar; }
            set
            {
                _dataManagerialCar = value;
                lapTimeValue.text = _dataManagerialCar.BestTimeLap.ToString();
				TyresImageData tyre = TyresConfig.Instance.GetTyresColor(_dataManagerialCar.SettedTyres.compound);
				tyresIcon.sprite = tyre.sprite;
				tyresIcon.color = tyre.color;
                // Label key is "car_tuning." plus the lowercased enum name of the tuning type.
                powerDistributionValue.text = Translate.l("car_tuning." + _dataManagerialCar.PowerTuning.Type.ToString().ToLower());
                aerodynamicsValue.text = Translate.l("car_tuning." + _dataManagerialCar.AeroTuning.Type.ToString().ToLower());
            }
        }
        /// <summary>
        /// Stored qualifying result view used in setup mode; it shows bestTimeQual instead of
        /// BestTimeLap.
        /// </summary>
        public CarLog DataCarLog
        {
            get { return _dataCarLog; }
            set
            {
                _dataCarLog = value;
                lapTimeValue.text = _dataCarLog.bestTimeQual.ToString();
				TyresImageData tyre = TyresConfig.Instance.GetTyresColor(_dataCarLog.tyre.compound);
				tyresIcon.sprite = tyre.sprite;
				tyresIcon.color = tyre.color;
				powerDistributionValue.text = Translate.l("car_tuning." + _dataCarLog.powerTuning.ToString().ToLower());
				aerodynamicsValue.text = Translate.l("car_tuning." + _dataCarLog.aeroTuning.ToString().ToLower());
            }
        }
    }
}
