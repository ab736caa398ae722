using UnityEngine;

namespace PrineFen.Sponsor
{
	/// <summary>
	/// Pays per session, with separate rewards for qualifying and race, over a bounded number of
	/// turns given by duration.
	/// </summary>
	[System.Serializable]
	public class MainSponsor : GenericSponsor
	{
		[SerializeField]
		private SponsorRewardSession _qualifyReward;

		[SerializeField]
		private SponsorRewardSession _raceReward;

		/// <summary>
		/// This is private and not marked SerializeField, so Unity serialization does not keep it.
		/// </summary>
		private int _resultPos;

		public MainSponsor(string id, string name, string icon, string photo, int duration, SponsorRewardSession qualifyReward, SponsorRewardSession raceReward) : base(id, name, icon, photo, duration)
		{
			_qualifyReward = qualifyReward;
			_raceReward = raceReward;
		}

		public SponsorRewardSession qualifyReward {
			get {
				return _qualifyReward;
			}
		}

		/// <summary>
		/// Throws if qualifyReward is null; the same goes for RaceObjective and raceReward.
		/// </summary>
		public string QualifyObjective {
			get {
				return qualifyReward.SponsorObjective;
			}
		}

		public SponsorRewardSession raceReward {
			get {
				return _raceReward;
			}
		}

		public string RaceObjective {
			get {
				return raceReward.SponsorObjective;
			}
		}

		#region override

		protected override void EndRace(int resultPos)
		{
			_resultPos = resultPos;
			// CheckReward runs first and raises eventNofityReward before UpdateRewards receives
			// its result.
			UpdateRewards(raceReward, CheckReward(raceReward, resultPos), resultPos);
		}

		protected override void EndQualify(int resultPos)
		{
			_resultPos = resultPos;
			UpdateRewards(qualifyReward, CheckReward(qualifyReward, resultPos), resultPos);
		}

		/// <summary>
		/// Overrides the throwing base so that ending a session does not raise SponsorException.
		/// </summary>
		protected override void UpdateRewards(GenericSponsorReward reward, bool lastResult, int lastPos)
		{
		}

		#endregion

		#region PUBLIC UTILS

		/// <summary>
		/// Forces the end race, WARNING: only for testing purposes, because EndRace method is protected
		/// </summary>
		/// <param name="resultPos">Position.</param>
		public void ForceEndRace(int resultPos)
		{
			EndRace(resultPos);
		}

		/// <summary>
		/// Forces the end qualify, WARNING: only for testing purposes, because EndQualify method is protected
		/// </summary>
		/// <param name="resultPos">Position.</param>
		public void ForceEndQualify(int resultPos)
		{
			EndQualify(resultPos);
		}
		#endregion
	}
}
