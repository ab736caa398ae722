/*
 * Single-session reward that pays soft currency only; the hard-currency reward is fixed at 0.
 */
using UnityEngine;

namespace PrineFen.Sponsor
{
	[System.Serializable]
	public class SponsorRewardSession : GenericSponsorReward
	{
		public SponsorRewardSession(int reward, int minPos) : base(reward, 0, minPos)
		{
		}

		public override string SponsorObjective {
			get {
				return string.Format(Translate.l("sponsor.reward_position"), minPos);
			}
		}
	}
}
