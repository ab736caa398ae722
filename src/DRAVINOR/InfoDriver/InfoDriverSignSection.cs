using UnityEngine;
using UnityEngine.UI;

namespace DRAVINOR.InfoDriver
{
    /// <summary>
    /// The buttons reach the InfoDriver handlers by method name through SendMessageUpwards, so
    /// renaming those methods breaks them with no compile error.
    /// </summary>
    public class InfoDriverSignSection : MonoBehaviour
    {
        public void CountersignContractClick()
        {
            SendMessageUpwards("CountersignContract");
        }

        public void RejectContractClick()
        {
            SendMessageUpwards("RejectContract");
        }

        public PrineFen.TeamMembers.IDriver driver
        {
            get
            {
                return this._driver;
            }
            // Assigning a driver redraws immediately, so the value must not be null.
            set
            {
                this._driver = value;
                this.Refresh();
            }
        }

        private void Refresh()
        {
            // The counter shows only while time remains. At zero or below, the container is
            // hidden, and it is shown again when a later driver has time remaining.
            if (this._driver.RemainingCountersignTime > 0)
            {
                roundLeftContainer.SetActive(true);
                roundsLeftValue.text = this._driver.RemainingCountersignTime.ToString();
                return;
            }
            roundLeftContainer.SetActive(false);
        }

        [SerializeField]
        private Text roundsLeftValue;
        [SerializeField]
        private GameObject roundLeftContainer;

        private PrineFen.TeamMembers.IDriver _driver;
    }
}
