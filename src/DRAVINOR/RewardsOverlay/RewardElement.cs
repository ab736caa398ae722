/*
 * Carries the data for one reward entry and displays it. RewardElementVO bundles the texts, the
 * kind of reward and the extra data that kind needs. RewardElement.Show writes the texts and makes
 * the content visible. Depending on the type, it passes the VO or radio order to a sibling
 * component on the same GameObject and plays a sound. Hide only fades the content out by zeroing
 * its CanvasGroup alpha.
 */
using UnityEngine;
using IxvoZo;
using DRAVINOR.RewardsOverlay;
using UnityEngine.UI;
using PrineFen.TeamMembers;

namespace DRAVINOR.RewardsOverlay
{
    /// <summary>
    /// Each constructor fills only the fields its reward kind uses; the rest keep their defaults,
    /// such as empty strings, null, zero or the optional parameters' SkillType.None.
    /// </summary>
    public class RewardElementVO {
        public string title = string.Empty;
        public string bonusValue = string.Empty;
        public RewardType type;
        
        public IDriver driver;
        public ARadioOrder radioOrder;
        
        public int position;
        public int totalCountPos;
        public PrineFen.RewardAndObjectiveType rewardType;
        
        public PrineFen.TeamMembers.SkillType sType;
        public int sPoints;

        /// <summary>
        /// Currency and driver entries use this constructor; the driver, skill type and points
        /// default to null, None and 0.
        /// </summary>
        public RewardElementVO(RewardType type, string title, string bonusValue, PrineFen.RewardAndObjectiveType rewardType, IDriver driver = null, PrineFen.TeamMembers.SkillType st = PrineFen.TeamMembers.SkillType.None, int points = 0) {
            this.type = type;
            this.title = title;
            this.bonusValue = bonusValue;
            this.rewardType = rewardType;
            this.driver = driver;
            this.sType = st;
            this.sPoints = points;
        }
        
        public RewardElementVO(RewardType type, string title, string bonusValue, ARadioOrder radioOrder) {
            this.type = type;
            this.title = title;
            this.bonusValue = bonusValue;
            this.radioOrder = radioOrder;
        }                             
                  
        /// <summary>
        /// The position-based constructors feed ReputationRewardElement, which passes position,
        /// totalCountPos and rewardType to GetGainedReputation; this overload leaves totalCountPos
        /// at 0.
        /// </summary>
        public RewardElementVO(RewardType type, int position, PrineFen.RewardAndObjectiveType rewardType) {
            this.type = type;
            this.position = position;
            this.rewardType = rewardType;
        }
        
        public RewardElementVO(RewardType type, int position, int totalCount, PrineFen.RewardAndObjectiveType rewardType) {
            this.type = type;
            this.position = position;
            this.totalCountPos = totalCount;
            this.rewardType = rewardType;
        }
    }
    
    public class RewardElement : MonoBehaviour {
		#region Events

		#endregion Events

        public const float ShowTime = 0.1f;
        
        [SerializeField]
        private GameObject content;
        [SerializeField]
        private GameObject flare;
        [SerializeField]
        private Text title;
        [SerializeField]
        private Text bonusValue;
        
        public void Show(RewardElementVO vo) {
            
            // Empty strings leave whatever text the prefab already shows, as with reputation
            // entries that carry no title.
            if(!string.IsNullOrEmpty(vo.title)) {
                title.text = vo.title;
            }
            if(!string.IsNullOrEmpty(vo.bonusValue)) {
                bonusValue.text = vo.bonusValue;
            }
            
            content.GetComponent<CanvasGroup>().alpha = 1f;
            
            // Driver and radio order entries are forwarded only when their payload is non-null;
            // otherwise only the texts change.
            if (vo.type == RewardType.Driver && vo.driver != null) {
                SkillRewardElement driverRewardElement = GetComponent<SkillRewardElement>();
                driverRewardElement.VO = vo;
            } else if (vo.type == RewardType.RadioOrder && vo.radioOrder != null) {
                RadioOrderRewardElement catalogRewardElement = GetComponent<RadioOrderRewardElement>();
                catalogRewardElement.RadioOrder = vo.radioOrder;
                    // Bronze and silver play the standard reward sound and gold plays the special
                    // one; other classes stay silent.
                    if (catalogRewardElement.RadioOrder.RadioOrderClass == LevelClass.BRONZE) {
                        AudioConfiguration.instance.rewardStandardEndRace.Play();
                    }
                    if (catalogRewardElement.RadioOrder.RadioOrderClass == LevelClass.SILVER) {
                        AudioConfiguration.instance.rewardStandardEndRace.Play();
                    }
                    if (catalogRewardElement.RadioOrder.RadioOrderClass == LevelClass.GOLD) {
                        AudioConfiguration.instance.rewardSpecialEndRace.Play();
                    }
            } else if (vo.type == RewardType.Reputation) {
                // Setting VO on the reputation component is what grants the reputation and starts
                // its animation.
                ReputationRewardElement reputationRewardElement = GetComponent<ReputationRewardElement>();
                reputationRewardElement.VO = vo;
                AudioConfiguration.instance.prize.Play();
            }
        }
        
        public void Hide() {
            content.GetComponent<CanvasGroup>().alpha = 0f;
        }
    }
}
