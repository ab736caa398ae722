/*
 * Shows the state of one garage area toggle, chosen by the serialized SkillType. Refresh shows an
 * engineer marker when the team's engineer specialises in this area or has no main area. It also
 * shows a badge counting this area's components whose status is Developed.
 */
using PrineFen.Teams;
using PrineFen.TeamMembers;
using PrineFen.Academy;
using PrineFen.Garage;
using IxvoZo;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;

namespace DRAVINOR.Garage
{
    [RequireComponent(typeof(Toggle))]
    public class GarageAODToggle : MonoBehaviour
    {
        [SerializeField] private Image aodIcon;
        [SerializeField] private Image engineerSpecIcon;
        [SerializeField] private GameObject availableInstalls;
        [SerializeField] private Text numAvailableInstalls;
        [SerializeField] private SkillType type;

        Toggle _toggle;

        /// <summary>
        /// The value-change listener is added here and removed in OnDestroy, so the toggle holds no
        /// reference after this object is gone.
        /// </summary>
        void Start()
        {
            _toggle = gameObject.GetComponent<Toggle>();
            _toggle.onValueChanged.AddListener(OnValueChange);
            UpdateIcon();
            Refresh();
        }

        private void OnValueChange(bool selected)
        {
            UpdateIcon();
        }

        public void Refresh()
        {
            IEngineer engineer = InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Engineer;
            // The marker needs an engineer, and that engineer's MainAOD must be this type or None.
            engineerSpecIcon.gameObject.SetActive(engineer != null && (engineer.MainAOD == this.type || engineer.MainAOD == SkillType.None));
            var garage = InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Garage;
            var aod = garage.GetAOD(this.AODType);
            int installs = 0;
            // For example, three components with one Developed gives a count of 1 and shows the
            // badge. A count of zero hides the badge.
            foreach (var component in aod.GetComponents())
            {
                if (component.Status == ComponentStatus.Developed)
                {
                    installs++;
                }
            }
            availableInstalls.SetActive(installs > 0);
            numAvailableInstalls.text = installs.ToString();
        }

        public void UpdateIcon()
        {
        }

        public SkillType AODType
        {
            get { return type; }
        }

        private void OnDestroy()
        {
            _toggle.onValueChanged.RemoveListener(OnValueChange);
        }
    }
}
