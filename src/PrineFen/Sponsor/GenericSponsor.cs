/*
 * Base sponsor contract with serialized id, name, icon, photo, duration and turns left, each set
 * through a protected setter. DecreaseTurn counts the contract down and raises
 * eventContractExpired, and CheckReward compares a finishing position with a reward's minPos and
 * raises eventNofityReward. Subclasses override the EndSeason, EndRace and EndQualify hooks and
 * UpdateRewards, whose base version throws.
 */
using UnityEngine;
using TalleTix;

namespace PrineFen.Sponsor
{
	[System.Serializable]
	public class GenericSponsor : ISponsor
	{
		[SerializeField]
		protected string _id;

		[SerializeField]
		protected int _duration;

		[SerializeField]
		protected int _turnsLeft;

		[SerializeField]
		protected string _photo;

		[SerializeField]
		protected string _icon;

		[SerializeField]
		protected string _name;

		public delegate void ContractExpired(GenericSponsor sponsor);

		public delegate void NofityReward(GenericSponsor sponsor, GenericSponsorReward sponsorReward);

		public event ContractExpired eventContractExpired;

		public event NofityReward eventNofityReward;

		/// <summary>
		/// The default duration of int.MaxValue marks an open-ended contract that DecreaseTurn
		/// never counts down; turnsLeft starts equal to duration.
		/// </summary>
		public GenericSponsor(string id, string name, string icon, string photo, int duration = int.MaxValue)
		{
			this.id = id;
			this.name = name;
			this.photo = photo;
			this.icon = icon;
			this.duration = duration;
			turnsLeft = duration;
		}

		// FOR DESERIALIZATION ENGINE METHOD
		protected GenericSponsor()
		{
		}

		#region dataItem

		public virtual string id {
			get {
				return _id;
			}
			protected set {
				_id = value;
			}
		}

		public virtual int duration {
			get {
				return _duration;
			}
			protected set {
				_duration = value;
			}
		}

		public virtual int turnsLeft {
			get {
				return _turnsLeft;
			}

			protected set {
				_turnsLeft = value;
			}
		}

		public virtual string photo {
			get {
				return _photo;
			}
			protected set {
				_photo = value;
			}
		}

		public virtual string icon {
			get {
				return _icon;
			}
			protected set {
				_icon = value;
			}
		}

		public string name {
			get {
				return _name;
			}
			protected set {
				_name = value;
			}
		}

		#endregion

		/// <summary>
		/// Decreases a turn of the contract and returns the turns left.
		/// </summary>
		/// <returns>The turn.</returns>
		public int DecreaseTurn()
		{
			// Example: with duration 3, calls return 2, 1, then 0 and raise the expiry event;
			// later calls keep returning 0 and raise the event again.
			if (duration != int.MaxValue)
			{
				turnsLeft--;
				if (turnsLeft <= 0)
				{
					turnsLeft = 0;
				}
			}

			if (turnsLeft <= 0 && duration != int.MaxValue && eventContractExpired != null)
			{
				eventContractExpired(this);
			}

			return turnsLeft;
		}

		protected virtual void UpdateRewards(GenericSponsorReward reward, bool lastResult, int lastPos)
		{
			// Any subclass whose hooks call UpdateRewards must override it, or the call throws
			// SponsorException.
			throw new SponsorException("UpdateRewards methods not implemented!");
		}

		public bool CheckReward(GenericSponsorReward reward, int posResult)
		{
			// Lower positions are better: with minPos 3, positions 2 and 3 pass and position 4
			// fails.
			bool result = posResult <= reward.minPos;

			if (result && eventNofityReward != null)
			{
				eventNofityReward(this, reward);
			}

			return result;
		}

		protected virtual void EndSeason(int posPilot, int posConstructor)
		{
			// define for children
		}

		protected virtual void EndRace(int pos)
		{
			// define for children
		}

		protected virtual void EndQualify(int pos)
		{
			// define for children
		}

	}
}
