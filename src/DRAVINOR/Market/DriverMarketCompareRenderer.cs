/*
 * Fills one comparison card with a driver's name, age, talent rank, stats panel, portrait and
 * country, then has each visible stats cell compare its own skill with the same skill of a second
 * driver. Init sets both driver fields and must run before the card shows anything; the two
 * properties only read those fields back.
 */
namespace DRAVINOR.Market
{
    using PrineFen.TeamMembers;
    using DRAVINOR.Common;
    using DRAVINOR.Drivers;
    using IxvoZo;

    using UnityEngine;
    using UnityEngine.UI;


    public class DriverMarketCompareRenderer : MonoBehaviour
    {
        // CLASS FIELDS
        #region CLASSFIELDS

        IDriver _comparedDriver;
        IDriver _driver;

        [SerializeField] Image _driverSprite;

        [SerializeField] Text _driverName;

        [SerializeField] Text _driverAge;

        [SerializeField] Text _driverTrait;

        [SerializeField] RankingDriver _rankingStar;

        [SerializeField] PanelStats _statsPanel;

        [SerializeField] Image _countryIcon;

        [SerializeField] Text _countryName;

        #endregion CLASSFIELDS

        // PROPERTIES
        #region PROPERTIES

        public IDriver ComparedDriver
        {
            get
            {
                return _comparedDriver;
            }
        }

        public IDriver Driver
        {
            get
            {
                return _driver;
            }
        }

        #endregion PROPERTIES

        // CUSTOM CLASS METHODS
        #region CUSTOM CLASS METHODS
        public void Init(IDriver driver, IDriver comparedDriver)
        {
            // The toolbox supplies the portrait, localized country name and flag, each looked up
            // from the shown driver rather than the compared one.
            TeamMemberToolbox toolbox = InstantiatedSingleton<TeamMemberToolbox>.Instance;

            _driver = driver;
            _comparedDriver = comparedDriver;

            _driverName.text = _driver.GetFullName(true);
            _driverAge.text = _driver.Age.ToString();
            _driverTrait.text = "Trait";
            _rankingStar.rank = _driver.Talent;
            _statsPanel.driver = _driver;
            _driverSprite.sprite = toolbox.GetSprite(_driver);

            _countryName.text = toolbox.GetLocalizedCountry(driver);
            _countryIcon.sprite = toolbox.GetFlag(driver);

            // Each cell asks the compared driver for the skill matching its own skill type, so
            // comparedDriver must be non-null whenever at least one cell is active.
            StatsCell[] cells = _statsPanel.transform.GetComponentsInChildren<StatsCell>();
            foreach (StatsCell cell in cells)
            {
                // Cells that are inactive in the hierarchy are skipped and keep whatever
                // comparison state they already had.
                if (cell.gameObject.activeInHierarchy)
                {
                    cell.Compare(_comparedDriver.GetSkill(cell.skill.Type));
                }
            }
        }
        #endregion CUSTOM CLASS METHODS
    }
}
