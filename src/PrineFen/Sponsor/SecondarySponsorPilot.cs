/*
 * Season-long sponsor judged on the driver standing: EndSeason checks the driver position against
 * the season reward's minPos and ignores the constructor position. ForceEndSeason calls that
 * protected hook publicly.
 */
using UnityEngine;

namespace PrineFen.Sponsor
{
	[System.Serializable]
	public class SecondarySponsorPilot : GenericSponsor
	{
		[SerializeField]
		private SponsorRewardSeason _seasonReward;

		public SecondarySponsorPilot(string id, string name, string icon, string photo, SponsorRewardSeason seasonReward) : base(id, name, icon, photo)
		{
			// int.MaxValue makes DecreaseTurn leave turnsLeft unchanged, so this contract never
			// expires.
			duration = int.MaxValue;
			_seasonReward = seasonReward;
		}

		public SponsorRewardSeason seasonReward {
			get {
				return _seasonReward;
			}
		}

		public string SeasonObjective {
			get {
				// The objective text is the translated driver-reward string, formatted with
				// minPos.
				return Translate.lf("sponsor.reward_drivers", seasonReward.minPos);
			}
		}

		#region override
		protected override void EndSeason(int posPilot, int posConstructor)
		{
			UpdateRewards(seasonReward, CheckReward(seasonReward, posPilot), posPilot);
		}

		/// <summary>
		/// This empty override keeps EndSeason from reaching the base version, which throws.
		/// </summary>
		protected override void UpdateRewards(GenericSponsorReward reward, bool lastResult, int lastPos)
		{
		}
		#endregion

		#region PUBLIC UTILS

		/// <summary>
		/// Forces the end season, WARNING: only for testing purposes, because EndSeason method is protected
		/// </summary>
		/// <param name="posPilot">Driver position.</param>
		/// <param name="posConstructor">Constructor position.</param>
		public void ForceEndSeason(int posPilot, int posConstructor)
		{
			EndSeason(posPilot, posConstructor);
		}
		#endregion

	}
}
