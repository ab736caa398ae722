using UnityEngine;
using UnityEngine.UI;

namespace DRAVINOR.PitWallQual
{
    public class PitWallQualDriverInfo : MonoBehaviour
    {
        [SerializeField]
        private DriverPhotoUI   driverPhoto;
        [SerializeField]
        private Text            driverName;
        [SerializeField]
        private Text            driverPosition;
        [SerializeField]
        private Text            teamName;
		[SerializeField]
		private Image			tyresIcon;

        private PrineFen.TeamMembers.IDriver _driver;
        /// <summary>
        /// Fills the photo, name and team name. The tyre icon follows the race manager's
        /// CurrentDriverSelection, not the driver passed in.
        /// </summary>
        public PrineFen.TeamMembers.IDriver Driver
        {
            set
            {
                _driver = value;
                driverPhoto.SetPhoto(_driver.Photo);
                driverName.text = _driver.GetFullName();
                teamName.text = IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Name;

				TyresImageData tyre = TyresConfig.Instance.GetTyresColor(IxvoZo.SceneSingleton<RaceManagerialManager>.Instance.GetPlayerCar(IxvoZo.SceneSingleton<RaceManagerialManager>.Instance.CurrentDriverSelection).SettedTyres.compound);
				tyresIcon.sprite = tyre.sprite;
				tyresIcon.color = tyre.color;


            }
            get
            {
                return _driver;
            }
        }


        /// <summary>
        /// Write-only; it just shows the number.
        /// </summary>
        public int Position
        {
            set
            {
                driverPosition.text = value.ToString();
            }
        }
    }
}
