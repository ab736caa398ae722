/*
 * Season reward whose objective text is the translated position string, formatted with minPos
 * through Translate.lf.
 */
using UnityEngine;

namespace PrineFen.Sponsor
{
	[System.Serializable]
	public class SponsorRewardSeason : GenericSponsorReward
	{
		private int _hcReward;

		public SponsorRewardSeason(int scReward, int hcReward, int minPos) : base(scReward, hcReward, minPos)
		{
			_hcReward = hcReward;
		}

		public override string SponsorObjective {
			get {
				return Translate.lf("sponsor.reward_position", minPos);
			}
		}
	}
}
