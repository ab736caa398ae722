namespace DRAVINOR.Common
{
    using UnityEngine;
    using UnityEngine.UI;

    using PrineFen.TeamMembers;
    using IxvoZo;

    /// <summary>
    /// A driver's talent as a row of stars: a filled image over the empty stars, filled by the
    /// share of the highest talent in TeamMemberToolbox.TalentRange (talent 3 of 5 fills 0.6).
    /// </summary>
    public class StarRating : MonoBehaviour
    {
        [SerializeField] private Image _stars;

        public int Talent
        {
            set
            {
                _stars.fillAmount = (float)value / InstantiatedSingleton<TeamMemberToolbox>.Instance.TalentRange[1];
            }
        }
    }
}
