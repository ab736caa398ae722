/*
 * Shows the driver's remaining contract evaluation time and passes speed-up clicks up the
 * hierarchy as a ShowSpeedUpPanel message. Setting driver redraws the count at once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRAVINOR.InfoDriver
{
    public class InfoDriverSpeedSection : MonoBehaviour
    {
        public void SpeedUpClick()
        {
            SendMessageUpwards("ShowSpeedUpPanel");
        }

        public PrineFen.TeamMembers.IDriver driver
        {
            get
            {
                return this._driver;
            }
            set
            {
                this._driver = value;
                this.Refresh();
            }
        }

        private void Refresh()
        {
            roundsLeftValue.text = this._driver.RemainingContractEvaluationTime.ToString();
        }

        [SerializeField]
        private Text roundsLeftValue;

        private PrineFen.TeamMembers.IDriver _driver;
    }
}
