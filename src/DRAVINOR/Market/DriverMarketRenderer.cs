/*
 * Draws one row of the driver market list and hides the row's Canvas while the row is outside a
 * scrolling viewport. Assigning Data stores the driver and at once rebuilds every label, icon,
 * skill colour and contract-status visual through Refresh. Update re-enables the Canvas only while
 * a left-edge corner of the row lies inside ViewPort. ItemClick hands the row's driver to ancestor
 * objects through a DriverSelect message.
 */
namespace DRAVINOR.Market
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    using PrineFen.TeamMembers;
    using PrineFen.TeamMembersMarket;
    using DRAVINOR.Common;
    using IxvoZo;

    public class DriverMarketRenderer : MonoBehaviour
    {
        // CLASS FIELDS
        #region CLASSFIELDS
        [SerializeField] private Sprite acceptedStatusColor;

        [SerializeField] private Sprite rejectedStatusColor;

        [SerializeField] private Sprite regularStatusColor;

        [SerializeField] private Image statusBg;

        [SerializeField] private DriverPhotoUI photo;

        [SerializeField] private Text driverName;

        [SerializeField] private Image flag;

        [SerializeField] private Text age;

        [SerializeField] private Text optimalSalary;

        [SerializeField] private MoraleIcon moraleIcon;

        [SerializeField] private Text stamina;

        [SerializeField] private Text defense;

        [SerializeField] private Text technique;

        [SerializeField] private Text attack;

        [SerializeField] private StarRating starRating;

        [SerializeField] private GameObject bookmarkedIcon;

        [SerializeField] private GameObject evaluatingIcon;
        [SerializeField] private GameObject evaluationGroup;

        [SerializeField] private Text evaluationTime;

        /// <summary>
        /// While this is null, Update does nothing, so the Canvas keeps the disabled state set in
        /// Awake.
        /// </summary>
        private RectTransform _viewPort;

        private RectTransform _rt;
        private Canvas _render;
        private IDriver _data;
        #endregion CLASSFIELDS

        // METHODS FOR/FROM SUPERCLASS/INTERFACES
        #region METHODS FOR/FROM SUPERCLASS/INTERFACES
        void Awake()
        {
            // The Canvas and RectTransform must sit on this same GameObject. The Canvas starts
            // disabled so the row stays hidden until Update finds it inside the viewport.
            _render = GetComponent<Canvas>();
            _rt = GetComponent<RectTransform>();
            _render.enabled = false;
        }
        void Start()
        {

        }
        void Update()
        {
            if (_viewPort != null)
            {
                // GetWorldCorners fills the array as bottom-left, top-left, top-right,
                // bottom-right, so indices 0 and 1 are the two left-edge corners.
                Vector3[] worldCorners = new Vector3[4];

                _rt.GetWorldCorners(worldCorners);

                // Only the left edge is tested. A row whose bottom-left or top-left corner falls
                // inside the viewport is drawn; a row with both left corners outside stays hidden
                // even if the rest of it overlaps.
                if (RectTransformUtility.RectangleContainsScreenPoint(_viewPort, worldCorners[0]) ||
                    RectTransformUtility.RectangleContainsScreenPoint(_viewPort, worldCorners[1]))
                {
                    _render.enabled = true;
                }
                else
                {
                    _render.enabled = false;
                }
            }
        }
        #endregion METHODS FOR/FROM SUPERCLASS/INTERFACES

        // PROPERTIES
        #region PROPERTIES
        public IDriver Data
        {
            get { return _data; }
            // Every assignment triggers a full Refresh, which dereferences the new value right
            // away, so a driver must be assigned, not null.
            set
            {
                _data = value;
                Refresh();
            }
        }

        public RectTransform ViewPort
        {
            get { return _viewPort; }
            set { _viewPort = value; }
        }
        #endregion PROPERTIES

        // CUSTOM CLASS METHODS
        #region CUSTOM CLASS METHODS
        public void ItemClick()
        {
            // SendMessageUpwards calls a method named DriverSelect on every component of this
            // object and its ancestors, passing the driver; the string must match the receiver's
            // method name exactly.
            SendMessageUpwards("DriverSelect", _data);
        }

        public void Refresh()
        {
            TeamMemberToolbox driverToolbox = InstantiatedSingleton<TeamMemberToolbox>.Instance;

            driverName.text = _data.GetFullName(true);
            flag.sprite = driverToolbox.GetFlag(_data);

            // Builds a label such as "Age: 24", with the prefix taken from the translation key.
            age.text = string.Format("{0}: {1}", Translate.l("Drivers.Age", false), _data.Age);

            // Shows the driver's base value in the shortened form produced by KiloFormat.
            optimalSalary.text = Formatters.KiloFormat(_data.BaseValue);
            moraleIcon.Morale = _data.MoraleLevel;

            photo.SetPhoto(_data.Photo);

            //status backround color
            switch (_data.ContractStatus)
            {
                // Only signed and rejected contracts get a distinct background; InEvaluation and
                // every other status fall to the default branch.
                case ContractStatus.SignedContract:
                    statusBg.sprite = acceptedStatusColor;
                    break;
                case ContractStatus.RejectedContract:
                    statusBg.sprite = rejectedStatusColor;
                    break;
                default:
                    statusBg.sprite = regularStatusColor;
                    break;
            }


            // Each skill's colour comes from its level as a truncated percentage of the maximum
            // for that skill at the current user's team tier, not the driver's own team. For
            // example, level 45 with a maximum of 60 gives 45/60 × 100 = 75. The same four steps
            // repeat below for Defense, Technique and Attack.
            int level = _data.GetSkill(SkillType.Stamina).SkillLevel;
            int percentage = (int)(((float)level / (float)InstantiatedSingleton<DriversDataConfigurator>.Instance.GetMaxSkillValue(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Tier, SkillType.Stamina) * 100));
            stamina.text = level.ToString();
            stamina.color = AppConfiguration.instance.GetDriverSkillLevelColor(percentage);

            level = _data.GetSkill(SkillType.Defense).SkillLevel;
            percentage = (int)(((float)level / (float)InstantiatedSingleton<DriversDataConfigurator>.Instance.GetMaxSkillValue(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Tier, SkillType.Defense) * 100));
            defense.text = level.ToString();
            defense.color = AppConfiguration.instance.GetDriverSkillLevelColor(percentage);

            level = _data.GetSkill(SkillType.Technique).SkillLevel;
            percentage = (int)(((float)level / (float)InstantiatedSingleton<DriversDataConfigurator>.Instance.GetMaxSkillValue(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Tier, SkillType.Technique) * 100));
            technique.text = level.ToString();
            technique.color = AppConfiguration.instance.GetDriverSkillLevelColor(percentage);

            level = _data.GetSkill(SkillType.Attack).SkillLevel;
            percentage = (int)(((float)level / (float)InstantiatedSingleton<DriversDataConfigurator>.Instance.GetMaxSkillValue(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Tier, SkillType.Attack) * 100));
            attack.text = level.ToString();
            attack.color = AppConfiguration.instance.GetDriverSkillLevelColor(percentage);

            starRating.Talent = _data.Talent;

            bookmarkedIcon.SetActive(_data.Bookmarked);

            // The evaluating icon is shown for both InEvaluation and SignedContract. The
            // evaluation group holding the timer appears only for InEvaluation.
            evaluatingIcon.SetActive(_data.ContractStatus == ContractStatus.InEvaluation || _data.ContractStatus == ContractStatus.SignedContract);
            evaluationGroup.SetActive(_data.ContractStatus == ContractStatus.InEvaluation);

            // The remaining time is written only while in evaluation; otherwise the label keeps
            // its old text inside the hidden group.
            if (_data.ContractStatus == ContractStatus.InEvaluation)
            {
                evaluationTime.text = _data.RemainingContractEvaluationTime.ToString();
            }

        }
        #endregion CUSTOM CLASS METHODS
    }
}
