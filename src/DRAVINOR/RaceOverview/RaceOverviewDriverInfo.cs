/*
 * Shows one player driver's pre-race summary from a CarLog. Assigning Data writes the two
 * translated tuning labels, then assigns Driver, whose setter fills the photo, full name, tyre
 * icon and position. The tyre compound comes from the race manager's player car chosen by
 * playerRef, not from the CarLog, so playerRef must name the same car as the assigned data.
 */
using UnityEngine;
using UnityEngine.UI;
using PrineFen.TeamMembers;
using IxvoZo;
using PrineFen;

namespace DRAVINOR.RaceOverview
{
    public class RaceOverviewDriverInfo : MonoBehaviour
    {
        #region Attributes

        [SerializeField]
        private DriverPlayerSelection playerRef;
        [SerializeField]
        private DriverPhotoUI photo;
        [SerializeField]
        private Image tyresIcon;
        [SerializeField]
        private Text driverName;
        [SerializeField]
        private Text powerDistributionValue;
        [SerializeField]
        private Text aerodynamicsValue;
        [SerializeField]
        private Text positionLabel;

        private CarLog _data;
        private IDriver _driver;

        public CarLog Data
        {
            get
            {
                return _data;
            }
            set
            {
                // _data is stored first because the Driver setter reads _data.pos.
                _data = value;
                Driver = _data.driver;
                powerDistributionValue.text = Translate.l("car_tuning." + _data.powerTuning.ToString().ToLower());
                aerodynamicsValue.text = Translate.l("car_tuning." + _data.aeroTuning.ToString().ToLower());
            }
        }

        private IDriver Driver
        {
            get
            {
                return _driver;
            }
            set
            {
                _driver = value;
                photo.SetPhoto(_driver.Photo);
                driverName.text = _driver.GetFullName(true);
                TyresImageData data = TyresConfig.Instance.GetTyresColor(SceneSingleton<RaceManagerialManager>.Instance.GetPlayerCar(playerRef).SettedTyres.compound);
                tyresIcon.sprite = data.sprite;
                tyresIcon.color = data.color;
                // The position gets a degree-sign suffix, e.g. pos 4 shows as 4°.
                positionLabel.text = _data.pos + "°";
            }
        }

        #endregion
    }
}
