/*
 * Animates the player team's reputation on the rewards overlay. Assigning VO shows the team logo
 * and the current reputation. It then asks ChampionshipController for the reputation earned by the
 * entry's position and commits it at once through TeamsController. One second later
 * ShowImprovedReputation tweens the slider while _animReputationText counts the label toward the
 * new value. The slider uses its own scale: 0.92 per reputation point plus the offset
 * _reputationConst.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Linq;
using IxvoZo;
using DG.Tweening;

namespace DRAVINOR.RewardsOverlay
{
    public class ReputationRewardElement : MonoBehaviour
    {
        [SerializeField]
        private Image logo = null;
        [SerializeField]
        private Slider reputationSlider = null;
        [SerializeField]
        private Text perc = null;
        
        private RewardElementVO _vo;
        private int _reputation = 0;
        private int _gainedRep = 0;
        
        private int _oldReputation = 0;
        private int _improvedReputation = 0;
        private float _fixedReputation = 0;
        private float _oldFixedReputation = 0;
        private float _reputationConst = 8;
        
        public RewardElementVO VO {
            get {
                return _vo;
            }
            set {
                _vo = value;
                PrineFen.Teams.ITeam team = InstantiatedSingleton<UserState>.Instance.CurrentUser.Team;
                
                logo.sprite = InstantiatedSingleton<PrineFen.Teams.TeamToolbox>.Instance.GetTeamLogo(team.Logo);
                // Read before AddReputationPoints below, so the label and slider start from the
                // value before the reward.
                _reputation = team.ReputationPoints;
                _oldReputation = _reputation;
                
                // Builds points times 0.92 by repeated addition; 50 points give about 46, so the
                // slider is set to about 54.
                for (int i = 0; i < _oldReputation; i++) {
                    _oldFixedReputation += 0.92f;
                }
                
                reputationSlider.value = _oldFixedReputation + _reputationConst;
                perc.text = _reputation.ToString();
                
                int maxPos = InstantiatedSingleton<PrineFen.Teams.TeamToolbox>.Instance.MaxReputation;
                
                // The gain is granted here, and the animation only shows it afterwards; a zero
                // gain skips both animations.
                _gainedRep = InstantiatedSingleton<ChampionshipController>.Instance.GetGainedReputation(_vo.position, _vo.totalCountPos, _vo.rewardType);
                InstantiatedSingleton<DradeVio.Teams.TeamsController>.Instance.AddReputationPoints(team, _gainedRep);
                Invoke("ShowImprovedReputation", 1f);     
            }
            
            
        }
        
        void ShowImprovedReputation() {
            
            if (_gainedRep != 0) {
    			Sequence sequence = DOTween.Sequence();      
    
                // Target slider value: with 50 points and a gain of 5, 55 times 0.92 is 50.6, and
                // adding 8 gives 58.6, reached over 0.6 s after a 0.3 s delay.
                _improvedReputation = _reputation + _gainedRep;
                
                for (int i = 0; i < _improvedReputation; i++) {
                    _fixedReputation += 0.92f;
                }
                
                _fixedReputation += _reputationConst;
                
                StartCoroutine(_animReputationText());
    			sequence.PrependInterval(0.3f)
    					.Append(reputationSlider.DOValue(_fixedReputation, 0.6f));
            }
            
        }
        
        IEnumerator _animReputationText() {
            
	          if (_gainedRep != 0) {
                // Mathf.Sign(-1) is -1, so this branch takes positive gains and counts up one
                // point every 0.06 s; a zero gain never reaches here.
                if (Mathf.Sign(_gainedRep) != Mathf.Sign(-1)) {                                                         
            	    for (int i = _gainedRep; i > 0; i--) {
                		_oldReputation = _oldReputation + 1;                    
                		perc.text = _oldReputation.ToString();
                		
                		// From 100 on, the label is pinned to "100" and each remaining step takes
                		// one frame instead of 0.06 s.
                		if(_oldReputation >= 100){
                    		perc.text = "100";
                    		yield return null;
                		} else {               
                    		yield return new WaitForSeconds(0.06f);
                		}
            	    }
                } else {                                                         
            	    for (int i = _gainedRep; i < 0; i++) {
                		_oldReputation = _oldReputation - 1;                    
                		perc.text = _oldReputation.ToString();
                		
                		// Mirror case for losses: at 1 or below, the label is pinned to "1".
                		if(_oldReputation <= 1){
                    		perc.text = "1";
                    		yield return null;
                		} else {               
                    		yield return new WaitForSeconds(0.06f);
                		}
            	    }
                }
	          }
            yield return null;
        }
        
        #region Private Functions
        
        #endregion
    }
}
