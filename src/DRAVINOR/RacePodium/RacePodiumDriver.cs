/*
 * Fills one podium slot from a ManagerialCar. Assigning Car sets the background to the team's
 * livery colour and fills the photo, nationality flag, driver name and team name, then tints the
 * two podium blocks. A player car gets the livery colour on podium1 and playerColor2 on podium2;
 * every other car gets color1 and color2.
 */
using UnityEngine;
using UnityEngine.UI;
using PrineFen;
using PrineFen.Teams;
using PrineFen.TeamMembers;
using IxvoZo;

namespace DRAVINOR.RacePodium
{
    public class RacePodiumDriver : MonoBehaviour
    {
        [SerializeField]
        private Image driverBg;
        [SerializeField]
        private DriverPhotoUI driverPhoto;
        [SerializeField]
        private Image flag;
        [SerializeField]
        private Text driverName;
        [SerializeField]
        private Text driverTeam;
        [SerializeField]
        private Image podium1;
        [SerializeField]
        private Image podium2;

        [SerializeField]
        private Color color1;
        [SerializeField]
        private Color color2;
        [SerializeField]
        private Color playerColor1;
        [SerializeField]
        private Color playerColor2;

        private ManagerialCar _car;

        public ManagerialCar Car
        {
            get
            {
                return _car;
            }
            set
            {
                _car = value;

                // The livery colour is looked up from the team's LiveryColorCode through
                // TeamToolbox, so driverBg and a player's podium1 end up the same colour.
                driverBg.color = InstantiatedSingleton<TeamToolbox>.Instance.GetTeamLiveryColor(_car.TeamRef.LiveryColorCode);

                driverPhoto.SetPhoto(_car.Driver.Photo);

                flag.sprite = InstantiatedSingleton<TeamMemberToolbox>.Instance.GetFlag(_car.Driver);

                driverName.text = _car.Driver.GetFullName(true);

                driverTeam.text = _car.TeamRef.Name;

                // Only isPlayerCar decides the tint, so both of the player's cars are highlighted
                // if both reach the podium.
                if(_car.isPlayerCar)
                {
                    podium1.color = InstantiatedSingleton<TeamToolbox>.Instance.GetTeamLiveryColor(_car.TeamRef.LiveryColorCode);
                    podium2.color = playerColor2;
                }
                else
                {
                    podium1.color = color1;
                    podium2.color = color2;
                }

            }
        }
    }
}
