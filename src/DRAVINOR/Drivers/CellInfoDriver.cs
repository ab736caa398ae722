using IxvoZo;
using PrineFen.TeamMembers;
using PrineFen.TeamMembersMarket;
using DRAVINOR.InfoDriver;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVINOR.Drivers
{
    /// <summary>
    /// The driver card of the InfoDriver screen. Its sections follow the contract status: the
    /// offer (price and months, read by InfoDriver.MakeOffer) for a driver that can be offered a
    /// contract or renewed, the evaluation countdown while an offer is evaluated, the countersign
    /// section once the driver has accepted, and the contract panel for the user's own drivers.
    /// </summary>
    public class CellInfoDriver : MonoBehaviour
    {
        public DriverPhotoUI photo;
        public Text driverName;
        public Text age;
        public RankingDriver ranking;
        public PanelStats stats;
        public Price price;
        public InfoDriverSpeedSection speedSection;
        public InfoDriverSignSection signSection;
        public GameObject contractInfoPanel;

        private IDriver _driver;

        /// <summary>
        /// Setting a driver redraws the card, so the value must not be null.
        /// </summary>
        public IDriver driver
        {
            get
            {
                return _driver;
            }
            set
            {
                _driver = value;
                Refresh();
            }
        }

        /// <summary>
        /// The offer starts at the salary the driver accepts (OptimalSalary) and may go down to
        /// half of it, at the risk of a refusal.
        /// </summary>
        public void Refresh()
        {
            photo.SetPhoto(_driver.Photo);
            driverName.text = _driver.GetFullName(true);
            age.text = Translate.l("Drivers.Age") + ": " + _driver.Age;
            ranking.rank = _driver.Talent;
            stats.driver = _driver;

            ContractStatus status = _driver.ContractStatus;
            bool offer = status == ContractStatus.Contractable || status == ContractStatus.OwnedByUser;
            price.gameObject.SetActive(offer);
            if (offer)
                price.SetStartPrice(_driver.OptimalSalary / 2, _driver.OptimalSalary);

            speedSection.gameObject.SetActive(status == ContractStatus.InEvaluation);
            if (status == ContractStatus.InEvaluation)
                speedSection.driver = _driver;

            signSection.gameObject.SetActive(status == ContractStatus.SignedContract);
            if (status == ContractStatus.SignedContract)
                signSection.driver = _driver;
        }

        /// <summary>
        /// For a driver of the user's team; InfoDriver fills the panel's ContractInfo.
        /// </summary>
        public void ShowContractInfoPanel()
        {
            contractInfoPanel.SetActive(true);
        }
    }
}
