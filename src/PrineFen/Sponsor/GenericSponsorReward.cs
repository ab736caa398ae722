/*
 * Serializable reward of soft and hard currency, granted for finishing at or above minPos;
 * subclasses supply the objective text.
 */
using UnityEngine;

namespace PrineFen.Sponsor
{
	[System.Serializable]
	public class GenericSponsorReward
	{
		[SerializeField]
		private int _scReward;

		[SerializeField]
		private int _hcReward;

		[SerializeField]
		private int _minPos;

		public GenericSponsorReward(int scReward, int hcReward, int minPos)
		{
			// Construction reuses UpdateReward, which sets all three values in one call.
			UpdateReward(scReward, hcReward, minPos);
		}

		public int scReward {
			get {
				return _scReward;
			}
			protected set {
				_scReward = value;
			}
		}

		public int hcReward {
			get {
				return _hcReward;
			}
			protected set {
				_hcReward = value;
			}
		}

		public int minPos {
			get {
				return _minPos;
			}
			protected set {
				_minPos = value;
			}
		}

		public virtual string SponsorObjective {
			get {
				// The base reward has no objective text; subclasses override this.
				return string.Empty;
			}
		}

		public void UpdateReward(int scReward, int hcReward, int minPos)
		{
			this.scReward = scReward;
			this.hcReward = hcReward;
			this.minPos = minPos;
		}
	}
}
