using UnityEngine;
using System.Collections.Generic;
using PrineFen.TeamMembersMarket;
using PrineFen.Academy;
using IPMiniJSON;

namespace PrineFen.TeamMembers
{
    /// <summary>
    /// Driver.
    /// </summary>
	public class Driver : AbstractTeamMember, IDriver
	{
		/// <summary>
		/// Id of the DriverDataItem template; Item resolves it lazily.
		/// </summary>
		private string _idRef;
		private DriverDataItem _item;
		/// <summary>
		/// The _photo.
		/// </summary>
		protected string _photo;
		/// <summary>
		/// The _age.
		/// </summary>
		protected int _age;
		/// <summary>
		/// The _can retire.
		/// </summary>
		private bool _canRetire;
		/// <summary>
		/// The _salary.
		/// </summary>
		protected int _salary;
		/// <summary>
		/// The _current salary.
		/// </summary>
		protected int _currentSalary;
		/// <summary>
		/// The _contract offer.
		/// </summary>
		protected int _contractOffer;
		/// <summary>
		/// The _contract length.
		/// </summary>
		protected int _contractLength;
		/// <summary>
		/// The _contract length offer.
		/// </summary>
		protected int _contractLengthOffer;
		/// <summary>
		/// The _contract status.
		/// </summary>
		protected ContractStatus _contractStatus;
		/// <summary>
		/// The _remaining contract evaluation time.
		/// </summary>
		private int _remainingContractEvaluationTime;
		/// <summary>
		/// The _remaining countersign time.
		/// </summary>
		private int _remainingCountersignTime;
		/// <summary>
		/// The _num rejected contracts.
		/// </summary>
		private int _numRejectedContracts;
		/// <summary>
		/// The _morale.
		/// </summary>
		private int _morale;
		/// <summary>
		/// The _payed salary.
		/// </summary>
		private int _payedSalary;
		/// <summary>
		/// The _id.
		/// </summary>
		private string _id;
		/// <summary>
		/// The _country code.
		/// </summary>
		private string _countryCode;
		/// <summary>
		/// The _bookmarked.
		/// </summary>
		private bool _bookmarked;
		/// <summary>
		/// Not written by SerializedData; RestoreTraining reattaches it after loading.
		/// </summary>
		private PrineFen.Academy.IDriverTrainingSlot _lockedOnTrainingSlot;

        /// <summary>
        /// Initializes a new instance of the <see cref="PrineFen.TeamMembers.Driver"/> class.
        /// </summary>
		public Driver()
		{
			// Leaves _data, _skills and _toolbox null, so members that use them throw until they
			// are filled.
			_id = null;
		}
        /// <summary>
        /// Initializes a new instance of the <see cref="PrineFen.TeamMembers.Driver"/> class.
        /// </summary>
        /// <param name="serializedData">Serialized data.</param>
		public Driver(string serializedData) : base(serializedData)
		{
			_idRef = _data["idRef"] as string;
			_photo = _data["photo"] as string;
			_id = _data["id"] as string;
			// MiniJSON gives JSON integers as long, so each value is unboxed to long and then
			// narrowed. A value written with a fraction comes back as double and fails the cast.
			_age = (int)((long)_data["age"]);
			_salary = (int)((long)_data["salary"]);

			// payedSalary, currentSalary and contractLengthOffer are optional and default to 0;
			// every other key read here is required.
			if (_data.ContainsKey("payedSalary"))
			{
				_payedSalary = (int)((long)_data["payedSalary"]);
			}
			else
			{
				_payedSalary = 0;
			}

			if (_data.ContainsKey("currentSalary"))
			{
				_currentSalary = (int)((long)_data["currentSalary"]);
			}
			else
			{
				_currentSalary = 0;
			}

			_contractOffer = (int)((long)_data["contractOffer"]);
			if (_data.ContainsKey("contractLengthOffer"))
			{
				_contractLengthOffer = (int)((long)_data["contractLengthOffer"]);
			}
			else
			{
				_contractLengthOffer = 0;
			}

			_contractLength = (int)((long)_data["contractLength"]);
			// The stored text must name a ContractStatus member exactly, since Enum.Parse is
			// case-sensitive here.
			_contractStatus = (ContractStatus)System.Enum.Parse(typeof(ContractStatus), _data["contractStatus"] as string);
			_morale = (int)((long)_data["morale"]);
			// canRetire and bookmarked must be JSON booleans, not 0 or 1.
			_canRetire = (bool)_data["canRetire"];
			_bookmarked = (bool)_data["bookmarked"];
			_remainingContractEvaluationTime = (int)((long)_data["remainingContractEvaluationTime"]);
			_remainingCountersignTime = (int)((long)_data["remainingCountersignTime"]);
			_numRejectedContracts = (int)((long)_data["contractRejections"]);

			_countryCode = (string)_data["countryCode"];
		}

		#region properties
		/// <summary>
		/// Gets the item.
		/// </summary>
		/// <value>The item.</value>
		public DriverDataItem Item
		{
			get
			{
#pragma warning disable 0618
				// The template is fetched once and cached. Warning 0618 is silenced because
				// GetDriverBase is marked obsolete.
				if (_item == null)
				{
					_item = IxvoZo.InstantiatedSingleton<DriversDataConfigurator>.Instance.GetDriverBase(_idRef);
				}
#pragma warning restore 0618
				return _item;
			}
		}
        /// <summary>
        /// Sets the item reference.
        /// </summary>
        /// <param name="item">Item.</param>
		public void SetItemRef(DriverDataItem item)
		{
			// Replaces both the id and the cache, so Item returns this object without a lookup.
			// item must be non-null.
			_idRef = item.Id;
			_item = item;
		}

        /// <summary>
        /// Gets the photo.
        /// </summary>
        /// <value>The photo.</value>
		public string Photo
		{
			get
			{
				return _photo;
			}
		}
        /// <summary>
        /// Gets the age.
        /// </summary>
        /// <value>The age.</value>
		public int Age
		{
			get
			{
				return _age;
			}
		}

        /// <summary>
        /// Gets the older.
        /// </summary>
        /// <returns><c>true</c>, if older was gotten, <c>false</c> otherwise.</returns>
		public bool GetOlder()
		{
			return GetOlder(1);
		}

        /// <summary>
        /// Gets the older.
        /// </summary>
        /// <returns><c>true</c>, if older was gotten, <c>false</c> otherwise.</returns>
        /// <param name="yearsPassed">Years passed.</param>
		public bool GetOlder(int yearsPassed)
		{
			// Zero or negative years changes nothing and returns false.
			if (yearsPassed <= 0)
			{
				return false;
			}

			_age += yearsPassed;
			// Retirement is re-rolled on every ageing, so a later roll can clear an earlier true.
			_canRetire = CheckRetirement();
			return true;
		}

        /// <summary>
        /// Checks the retirement.
        /// </summary>
        /// <returns><c>true</c>, if retirement was checked, <c>false</c> otherwise.</returns>
		private bool CheckRetirement()
		{
			// The int overload of Random.Range excludes the upper bound. With a range of 34 and 38
			// the roll is 34 to 37, and a driver aged 36 retires only when the roll is 36 or less.
			int retireAge = Random.Range(_toolbox.RetireAgeRange[0], _toolbox.RetireAgeRange[1]);
			return Age >= retireAge;
		}

        /// <summary>
        /// Gets a value indicating whether this <see cref="PrineFen.TeamMembers.Driver"/> can retire.
        /// </summary>
        /// <value><c>true</c> if can retire; otherwise, <c>false</c>.</value>
		public bool CanRetire
		{
			get
			{
				return _canRetire;
			}
		}

        /// <summary>
        /// Gets the financial value.
        /// </summary>
        /// <value>The financial value.</value>
		public int FinancialValue
		{
			get
			{
				return _toolbox.GetFinancialValue(this);
			}
		}

        /// <summary>
        /// Gets the optimal salary.
        /// </summary>
        /// <value>The optimal salary.</value>
		public int OptimalSalary
		{
			get
			{
				return _toolbox.GetOptimalSalary(this);
			}
		}

        /// <summary>
        /// Gets or sets the salary.
        /// </summary>
        /// <value>The salary.</value>
		public int Salary
		{
			get
			{
				return _salary;
			}
			set
			{
				_salary = value;
			}
		}

        /// <summary>
        /// Gets or sets the current salary.
        /// </summary>
        /// <value>The current salary.</value>
		public int CurrentSalary
		{
			get
			{
				return _currentSalary;
			}
			set
			{
				_currentSalary = value;
			}
		}

        /// <summary>
        /// Gets or sets the contract offer.
        /// </summary>
        /// <value>The contract offer.</value>
		public int ContractOffer
		{
			get
			{
				return _contractOffer;
			}
			set
			{
				_contractOffer = value;
			}
		}

        /// <summary>
        /// Gets or sets the length of the contract.
        /// </summary>
        /// <value>The length of the contract.</value>
		public int ContractLength
		{
			get
			{
				return _contractLength;
			}
			set
			{
				_contractLength = value;
			}
		}

        /// <summary>
        /// Gets or sets the length of the contract offer.
        /// </summary>
        /// <value>The length of the contract offer.</value>
		public int ContractLengthOffer
		{
			get
			{
				return _contractLengthOffer;
			}
			set
			{
				_contractLengthOffer = value;
			}
		}

        /// <summary>
        /// Gets or sets the status of the contract.
        /// </summary>
        /// <value>The status of the contract.</value>
		public ContractStatus ContractStatus
		{
			get
			{
				return _contractStatus;
			}
			set
			{
				// Timers restart only on entering a state; setting the same status again keeps the
				// running countdown. The toolbox is asked while the old status is still stored.
				if (_contractStatus != ContractStatus.InEvaluation && value == ContractStatus.InEvaluation)
				{
					_remainingContractEvaluationTime = _toolbox.GetContractEvaluationTime(this);
				}

				if (_contractStatus != ContractStatus.SignedContract && value == ContractStatus.SignedContract)
				{
					_remainingCountersignTime = _toolbox.GetNumTurnsWaitingForCountersign(this);
				}

				_contractStatus = value;
			}
		}

        /// <summary>
        /// Decreases the contract evaluation time.
        /// </summary>
        /// <param name="setToZero">If set to <c>true</c> set to zero.</param>
		public void DecreaseContractEvaluationTime(bool setToZero = false)
		{
			// Counts only while InEvaluation and floors at 0. setToZero ends the wait at once.
			if (ContractStatus != ContractStatus.InEvaluation)
			{
				return;
			}

			if (setToZero)
			{
				_remainingContractEvaluationTime = 0;
				return;
			}

			_remainingContractEvaluationTime -= 1;
			if (_remainingContractEvaluationTime < 0)
			{
				_remainingContractEvaluationTime = 0;
			}
		}

        /// <summary>
        /// Gets the remaining contract evaluation time.
        /// </summary>
        /// <value>The remaining contract evaluation time.</value>
		public int RemainingContractEvaluationTime
		{
			get
			{
				return _remainingContractEvaluationTime;
			}
		}

        /// <summary>
        /// Decreases the remaining countersign time.
        /// </summary>
		public void DecreaseRemainingCountersignTime()
		{
			// Counts only while SignedContract and floors at 0.
			if (ContractStatus != ContractStatus.SignedContract)
			{
				return;
			}

			_remainingCountersignTime--;
			if (_remainingCountersignTime < 0)
			{
				_remainingCountersignTime = 0;
			}
		}

        /// <summary>
        /// Gets the remaining countersign time.
        /// </summary>
        /// <value>The remaining countersign time.</value>
		public int RemainingCountersignTime
		{
			get
			{
				return _remainingCountersignTime;
			}
		}

        /// <summary>
        /// Gets the num rejected contracts.
        /// </summary>
        /// <value>The num rejected contracts.</value>
		public int NumRejectedContracts
		{
			get
			{
				return _numRejectedContracts;
			}
		}

        /// <summary>
        /// Increases the rejected contracts.
        /// </summary>
        /// <returns><c>true</c>, if rejected contracts was increased, <c>false</c> otherwise.</returns>
		public bool IncreaseRejectedContracts()
		{
			_numRejectedContracts++;
			// Always increments. Returns true once the count reaches MaxDriverRejectedContracts
			// and keeps returning true until ResetNumRejectedContracts.
			return _numRejectedContracts >= IxvoZo.InstantiatedSingleton<TeamMemberToolbox>.Instance.MaxDriverRejectedContracts;
		}

        /// <summary>
        /// Resets the num rejected contracts.
        /// </summary>
		public void ResetNumRejectedContracts()
		{
			_numRejectedContracts = 0;
		}

        /// <summary>
        /// Gets the total improved points.
        /// </summary>
        /// <returns>The total improved points.</returns>
        public int GetTotalImprovedPoints()
        {
            int points = 0;
            foreach(KeyValuePair<SkillType, TeamMemberSkill> pair in _skills)
            {
                // Integer division counts only whole levels gained: start 20, total 55 and 10 per
                // level give 3. A PointsPerLevel of 0 throws.
                int skillPoints = (pair.Value.TotalPoints - pair.Value.StartPoints) / pair.Value.PointsPerLevel;
                points += skillPoints;
            }
            return points;
        }

        /// <summary>
        /// Gets the talent of driver.
        /// </summary>
        /// <value>The talent.</value>
        public int Talent
        {
            get{
                int talent = 0;
                foreach (KeyValuePair<SkillType, TeamMemberSkill> pair in _skills)
                {
                    talent += pair.Value.SkillLevel;
                }
                // Maps the average skill level onto stars. With 5 stars (maxStar 4), maxLevel 20
                // and an average of 10: 4/20*10+1 = 3. An average of 0 gives 1; an average of
                // maxLevel gives the full star count.
                float averageLevel = (float)talent / (float)_skills.Count;
                float maxStar = AppConfiguration.instance.numberOfDriverStars - 1;
                // maxLevel comes from the current user's team tier, not the driver's, so the same
                // driver can rate differently in another tier.
                float maxLevel = IxvoZo.InstantiatedSingleton<DriversDataConfigurator>.Instance.GetMaxSkillValueAll(IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Tier);
                float interpolation = (maxStar / maxLevel) * averageLevel + 1;
                
                return Mathf.FloorToInt(interpolation);
            }
        }

        /// <summary>
        /// Gets the morale.
        /// </summary>
        /// <value>The morale.</value>
		public int Morale
		{
			get
			{
				return _morale;
			}
		}

        /// <summary>
        /// Adds the morale.
        /// </summary>
        /// <param name="value">Value.</param>
		public void AddMorale(int value)
		{
			_morale += value;

			// Clamps to MoraleLowRange[0] through MoraleHighRange[1]. With a top of 100, 95 + 10
			// stores 100.
			if (_morale < _toolbox.MoraleLowRange[0])
			{
				_morale = _toolbox.MoraleLowRange[0];
			}

			if (_morale > _toolbox.MoraleHighRange[1])
			{
				_morale = _toolbox.MoraleHighRange[1];
			}
		}

        /// <summary>
        /// Gets the morale level.
        /// </summary>
        /// <value>The morale level.</value>
		public MoraleType MoraleLevel
		{
			get
			{
				// Normal is checked first, so it wins where ranges overlap. A value outside the
				// normal range and below MoraleHighRange[0] is reported as Low.
				if (Morale >= _toolbox.MoraleNormalRange[0] && Morale <= _toolbox.MoraleNormalRange[1])
				{
					return MoraleType.Normal;
				}
				else if (Morale >= _toolbox.MoraleHighRange[0])
				{
					return MoraleType.High;
				}
				else
				{
					return MoraleType.Low;
				}
			}
		}
        /// <summary>
        /// Clone this instance.
        /// </summary>
        public IDriver Clone()
        {
            // Round-trips through SerializedData, so the copy holds no cached Item and no training
            // lock.
            Driver newDriver = new Driver(SerializedData);
            return newDriver;
        }

        /// <summary>
        /// Gets the base value.
        /// </summary>
        /// <value>The base value.</value>
		public int BaseValue
		{
			get
			{
				return Item.SoftCurrency;
			}
		}

        /// <summary>
        /// Gets the payed salary.
        /// </summary>
        /// <value>The payed salary.</value>
		public int PayedSalary
		{
			get
			{
				return _payedSalary;
			}
		}

        /// <summary>
        /// Gets the optimal salary by reputation.
        /// </summary>
        /// <returns>The optimal salary by reputation.</returns>
        /// <param name="reputation">Reputation.</param>
		public int GetOptimalSalaryByReputation(int reputation)
		{
			return _toolbox.GetOptimalSalary(this, reputation);
		}

        /// <summary>
        /// Gets the HC diner cost.
        /// </summary>
        /// <value>The HC diner cost.</value>
		public int HCDinerCost
		{
			get
			{
				return Item.HardCurrency;
			}
		}

        /// <summary>
        /// Decreases the length of the contract time.
        /// </summary>
        /// <param name="setToZero">If set to <c>true</c> set to zero.</param>
        public void DecreaseContractLengthTime(bool setToZero = false)
        {
            // Unlike the other countdowns, this runs whatever the contract status is, and it
            // floors at 0.
            if(setToZero)
            {
                ContractLength = 0;
            }
            else
            {
                ContractLength --;
                if (ContractLength < 0)
                {
                    ContractLength = 0;
                }
            }
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string Id
		{
			get
			{
				return _id;
			}
		}

        /// <summary>
        /// Gets the bookmarked.
        /// </summary>
        /// <value>The bookmarked.</value>
		public bool Bookmarked
		{
			get
			{
				return _bookmarked;
			}
			set
			{
				_bookmarked = value;
			}
		}

        /// <summary>
        /// Gets the country code.
        /// </summary>
        /// <value>The country code.</value>
		public string CountryCode
		{
			get
			{
				return _countryCode;
			}
		}

		#region train

		// Driver Training Slot
		public PrineFen.Academy.IDriverTrainingSlot lockedOnTrainingSlot {
			get {
				return this._lockedOnTrainingSlot;
			}
		}

		public bool isLockedInTraining {
			get {
				return this._lockedOnTrainingSlot != null;
			}
		}

		public bool LockOnTrainingSlot (PrineFen.Academy.IDriverTrainingSlot slot)
		{
			// Fails on a null slot, an existing lock, or a slot that refuses. The short-circuit
			// means AssignMemberToSlot is called only when the driver is not already locked.
			if (slot == null || this._lockedOnTrainingSlot != null || !slot.AssignMemberToSlot (this)) {
				return false;
			}
			this._lockedOnTrainingSlot = slot;
			return true;
		}

		public void UnlockTraining ()
		{
			// Only unlocks while the slot still holds this driver.
			if (lockedOnTrainingSlot == null || lockedOnTrainingSlot.member != this) {
				return;
			}
			// The lock is cleared before the slot is told, so isLockedInTraining is already false
			// while RemoveMemberFromSlot runs.
			PrineFen.Academy.IDriverTrainingSlot _slot = this._lockedOnTrainingSlot;
			this._lockedOnTrainingSlot = null;
			_slot.RemoveMemberFromSlot ();
		}

		/// <summary>
		/// Points come from the slot the driver is locked on, and the lock stays in place
		/// afterwards.
		/// </summary>
		public void EndTraining (PrineFen.Academy.IDriverTrainingSlot slot)
		{
			if (lockedOnTrainingSlot == null || lockedOnTrainingSlot.member != this) {
				return;
			}
			foreach (PrineFen.Academy.SkillToTraining _skill in lockedOnTrainingSlot.skills) {
				// Skill types the driver lacks are skipped, because AddSkillPoints returns false
				// for them.
				AddSkillPoints (_skill.skill, _skill.points);
			}
		}

		/// <summary>
		/// Sets the lock without calling AssignMemberToSlot and without checking for an existing
		/// lock. It is used to reattach after loading.
		/// </summary>
		public void RestoreTraining (PrineFen.Academy.IDriverTrainingSlot slot)
		{
			this._lockedOnTrainingSlot = slot;
		}
		#endregion

		/// <summary>
		/// Gets the serialized data.
		/// </summary>
		/// <value>The serialized data.</value>
        public override string SerializedData
        {
            get
            {
                // Keys mirror the ones the constructor reads; the cached Item and the training
                // lock are not written.
                Dictionary<string, System.Object> attributes = new Dictionary<string, System.Object>();
				attributes.Add("idRef", _idRef);
				attributes.Add("id", this.Id);
				attributes.Add("name", this.Name);
                attributes.Add("surname", this.Surname);
				attributes.Add("photo", this.Photo);
				attributes.Add("morale", this.Morale);
                attributes.Add("age", this.Age);
                attributes.Add("salary", this.Salary);
				attributes.Add("currentSalary", this.CurrentSalary);
				attributes.Add("payedSalary", this.PayedSalary);
				attributes.Add("contractOffer", this.ContractOffer);
				attributes.Add("contractLength", this.ContractLength);
				attributes.Add("contractLengthOffer", this.ContractLengthOffer);
				attributes.Add("contractStatus", this.ContractStatus);
                attributes.Add("canRetire", this.CanRetire);
                attributes.Add("countryCode", this.CountryCode);
                attributes.Add("bookmarked", this.Bookmarked);
                attributes.Add("remainingContractEvaluationTime", this.RemainingContractEvaluationTime);
                attributes.Add("remainingCountersignTime", this.RemainingCountersignTime);
                attributes.Add("contractRejections", this.NumRejectedContracts);

                List<string> skillStrings = new List<string>();
                foreach (KeyValuePair<SkillType, TeamMemberSkill> skillPair in _skills)
                {
                    skillStrings.Add(skillPair.Value.SerializedData);
                }
                // Skills are written as an array of per-skill strings, matching the list the base
                // constructor reads.
                attributes.Add("skills", skillStrings.ToArray());
                return Json.Serialize(attributes);
            }
        }
		#endregion
	}
}
