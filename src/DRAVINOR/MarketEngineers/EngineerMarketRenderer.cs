/*
 * Draws one engineer card in the engineer market. All the work happens in the Data setter, which
 * stores the engineer and then fills in the name, photo, upgrade discount, area-of-development
 * icons, unlocked component display and prices. Lead engineers keep the soft-currency price. Other
 * roles are switched to a hard-currency style, and whether the hard price shows at all depends on
 * its cost. The Info and Buy buttons forward the engineer up the hierarchy, where MarketEngineers
 * defines handlers with the matching method names.
 */
namespace DRAVINOR.MarketEngineers
{
    using PrineFen.Garage;
    using PrineFen.TeamMembers;
    using PrineFen.TeamMembersMarket;
    using DRAVINOR;
    using IxvoZo;
    using UnityEngine;
    using UnityEngine.UI;

    public class EngineerMarketRenderer : MonoBehaviour
    {
        // CLASS FIELDS
        #region CLASSFIELDS
        [Header("Section Portrait")]
        [SerializeField] private EngineerPhotoUI photo;

        [SerializeField] private Text engineerName;

        [SerializeField] private Text contractValue;

        [Space]
        [Header("Section Bonus")]
        [SerializeField] private Text discountUpgradeValue;

        [SerializeField] private Image efficiencyIcon;
        [SerializeField] private Image powerIcon;
        [SerializeField] private Image chassisIcon;

        [SerializeField] private Text unlockedComponentsAll;
        [SerializeField] private Image unlockedComponentIcon;

        [Header("Section Buttons")]
        [Space]
        [SerializeField] private Button infoButton;

        [SerializeField] private Button buyButton;

        /// <summary>
        /// Sprite put on the buy button for engineers whose role is not Lead.
        /// </summary>
        [SerializeField] private Sprite _hcButtonColor;

        [SerializeField] private Text softCurrencyValue;

        [SerializeField] private Text hardCurrencyValue;

        [SerializeField] private GameObject hardCurrencyContainer;

        /// <summary>
        /// Written only by the Data setter; the click handlers send whatever engineer was last
        /// assigned.
        /// </summary>
        private IEngineer _engineer;
        #endregion CLASSFIELDS

        //PROPERTIES
        #region PROPERTIES
        public IEngineer Data
        {
            get { return _engineer; }
            set
            {
                TeamMemberToolbox toolbox = InstantiatedSingleton<TeamMemberToolbox>.Instance;
                TeamMembersMarketToolbox marketToolbox = InstantiatedSingleton<TeamMembersMarketToolbox>.Instance;
                GarageToolbox garageToolbox = InstantiatedSingleton<GarageToolbox>.Instance;


                _engineer = value;

                engineerName.text = _engineer.GetFullName(false);

                photo.SetPhoto(_engineer.Photo);

                // A Master shows the all-components text and hides the single-component icon;
                // every other role shows the icon instead.
                unlockedComponentsAll.gameObject.SetActive(_engineer.Role == EngineerRole.Master);
                unlockedComponentIcon.gameObject.SetActive(!(_engineer.Role == EngineerRole.Master));

                // The discount comes from the garage toolbox and is shown with a trailing percent
                // sign, for example "15%".
                discountUpgradeValue.text = garageToolbox.GetUpgradeDiscountValue(_engineer).ToString() + "%";

                // A MainAOD of None lights all three area icons. Any of the three specific types
                // lights only its own icon; for example, Power shows only powerIcon.
                efficiencyIcon.gameObject.SetActive(_engineer.MainAOD == SkillType.Efficiency || _engineer.MainAOD == SkillType.None);
                powerIcon.gameObject.SetActive(_engineer.MainAOD == SkillType.Power || _engineer.MainAOD == SkillType.None);
                chassisIcon.gameObject.SetActive(_engineer.MainAOD == SkillType.Chassis || _engineer.MainAOD == SkillType.None);


                // Only Lead engineers get a component sprite here, chosen from the type of the
                // skill returned for their main area. If that type is not Efficiency, Power or
                // Chassis, targetSprite stays null and the icon keeps the sprite it already had.
                if (_engineer.Role == EngineerRole.Lead)
                {
                    Sprite targetSprite = null;

                    TeamMemberSkill engineerSkill = _engineer.GetSkill(_engineer.MainAOD);
                    switch (engineerSkill.Type)
                    {
                        case SkillType.Efficiency:
                            targetSprite = garageToolbox.GetComponentSprite(garageToolbox.EfficiencyComponentTypeSpecial);
                            break;
                        case SkillType.Power:
                            targetSprite = garageToolbox.GetComponentSprite(garageToolbox.PowerComponentTypeSpecial);
                            break;
                        case SkillType.Chassis:
                            targetSprite = garageToolbox.GetComponentSprite(garageToolbox.ChassisComponentTypeSpecial);
                            break;
                        default:
                            break;
                    };

                    if (targetSprite != null)
                    {
                        unlockedComponentIcon.sprite = targetSprite;
                    }
                }

                // The soft price text is set for every role, but it is hidden just below for any
                // role other than Lead.
                softCurrencyValue.text = Formatters.KiloFormat(marketToolbox.GetEngineerSoftCurrencyCost(_engineer));

                // For non-Lead engineers the soft price is hidden, the hard-currency container is
                // turned on, and the buy button is given the hard-currency sprite and colours.
                if (_engineer.Role != EngineerRole.Lead)
                {
                    softCurrencyValue.gameObject.SetActive(false);
                    hardCurrencyContainer.gameObject.SetActive(true);
                    hardCurrencyValue.color = Color.black;
                    buyButton.image.sprite = _hcButtonColor;
                    // GetComponentInChildren checks the button's own GameObject before its
                    // children, so this can return the button's own Image rather than a child
                    // image.
                    Image c = buyButton.GetComponentInChildren<Image>();
                    c.color = Color.white;
                }


                // This step runs last and decides the container's final visibility, overriding the
                // SetActive(true) above. A non-Lead engineer with a hard cost of 0 therefore ends
                // with neither price visible.
                int hardCurrencyCost = marketToolbox.GetEngineerHardCurrencyCost(_engineer);
                hardCurrencyContainer.SetActive(hardCurrencyCost > 0);
                hardCurrencyValue.text = hardCurrencyCost.ToString();
            }
        }
        #endregion PROPERTIES

        //METHODS
        #region METHODS
        public void InfoClick()
        {
            // Received by MarketEngineers.EngineerRendererInfoClick on an ancestor.
            SendMessageUpwards("EngineerRendererInfoClick", _engineer);
        }

        public void BuyClick()
        {
            // Received by MarketEngineers.EngineerRendererBuyClick on an ancestor, which performs
            // the purchase.
            SendMessageUpwards("EngineerRendererBuyClick", _engineer);
        }
        #endregion METHODS
    }
}
