/*
 * Models a hired or available engineer as a team member. The engineer is built from, and turned
 * back into, a JSON string. The constructor reads contract fields from _data, which the base class
 * fills from the same string, and SerializedData writes them back with each skill nested as its
 * own JSON string. Role and MainAOD are derived from the skill levels in _skills rather than
 * stored. Members tied to contract evaluation, countersigning and rejected contracts are part of
 * the shared team member interfaces, but an engineer throws on each of them.
 */
using System;
using System.Collections.Generic;
using IPMiniJSON;
using IxvoZo;
using IxvoZo.Serialize;
using TalleTix;

namespace PrineFen.TeamMembers
{
	public class Engineer : AbstractTeamMember, ISerializable, IIdentifiable, IContractable, ICountryable, IEngineer, IPhotoable, ITeamMember
	{
        protected string _photo;
        protected int _salary;
        protected int _currentSalary;
        protected int _contractOffer;
        protected int _contractLength;
        protected int _contractLengthOffer;

        protected TeamMembersMarket.ContractStatus _contractStatus;

        private string _id;
        private string _countryCode;

        public Engineer (string serializedData) : base(serializedData)
        {
            _photo = _data ["photo"] as string;
            _id = _data ["id"] as string;

            // JSON integers come back as long, so they are unboxed to long before narrowing to
            // int. A stored salary of 0 is replaced by OptimalSalary, which the toolbox computes
            // from this engineer.
            _salary = (int)(long)_data ["salary"];
            _salary = _salary == 0 ? OptimalSalary : _salary;
            _contractOffer = (int)(long)_data ["contractOffer"];
            _contractLength = (int)(long)_data ["contractLength"];
            // These two keys are optional and default to 0 when absent.
            _contractLengthOffer = _data.ContainsKey ("contractLengthOffer") ? (int)(long)_data ["contractLengthOffer"] : 0;
            _currentSalary = _data.ContainsKey ("currentSalary") ? (int)(long)_data ["currentSalary"] : 0;

            // The status is stored by its enum name and parsed back by name.
            _contractStatus = (TeamMembersMarket.ContractStatus)((int)Enum.Parse (
                    typeof(TeamMembersMarket.ContractStatus),
                    _data ["contractStatus"] as string));

            _countryCode = (string)_data["countryCode"];
        }

		/// <summary>
		/// Any skill at level 0 makes the engineer a Lead. The engineer is a Master only when every
		/// skill is above 0, which includes the case of no skills at all.
		/// </summary>
		public EngineerRole Role
		{
			get
			{
				foreach(var kp in _skills)
				{
					if(kp.Value.SkillLevel == 0)
					{
						return EngineerRole.Lead;
					}
				}
				return EngineerRole.Master;
			}
		}
		
		/// <summary>
		/// For a Lead, returns the first skill in _skills with a level above 0. A Master, or a Lead
		/// with no positive skill, gives None.
		/// </summary>
		public SkillType MainAOD
		{
			get
			{
				if(Role != EngineerRole.Master)
				{
					foreach(var kp in _skills)
					{
						if(kp.Value.SkillLevel > 0)
						{
							return kp.Key;
						}
					}
				}
				return SkillType.None;
			}
		}

        public string Photo {
            get {
                return _photo;
            }
        }

		public int FinancialValue
		{
			get
			{
				return TeamMemberToolbox.Instance.GetFinancialValue((IEngineer)this);
			}
		}
        public int OptimalSalary {
            get {
                return TeamMemberToolbox.Instance.GetOptimalSalary ((IEngineer)this);
            }
        }
        public int Salary {
            get
            {
                return _salary;
            }
            set
            {
                _salary = value;
            }
        }
        public int CurrentSalary {
            get {
                return _currentSalary;
            }
            set {
                _currentSalary = value;
            }
        }

        public int ContractOffer
        {
            get {
                return _contractOffer;
            }
            set {
                _contractOffer = value;
            }
        }

        public int ContractLength
        {
            get {
                return _contractLength;
            }
            set {
                _contractLength = value;
            }
        }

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

        public TeamMembersMarket.ContractStatus ContractStatus
        {
            get
            {
                return _contractStatus;
            }
            // InEvaluation is rejected with TeamMemberInvalidDataException; every other status is
            // stored as given.
            set
            {
                if (value == TeamMembersMarket.ContractStatus.InEvaluation)
                {
                    throw new TeamMemberInvalidDataException("Engineer cannot have a contract status with value: " + value.ToString());
                }

                _contractStatus = value;
            }
        }

        /// <summary>
        /// Engineers have no evaluation period, so this and the related members below throw
        /// TeamMemberInvalidOperationException instead of returning a value.
        /// </summary>
        public void DecreaseContractEvaluationTime(bool setToZero = false)
        {
            throw new TeamMemberInvalidOperationException("Engineer cannot decrease contract evaluation time.");
        }

        public int RemainingContractEvaluationTime
        {
            get
            {
                throw new TeamMemberInvalidOperationException("Engineer does not have a contract evaluation time.");
            }
        }

        public void DecreaseRemainingCountersignTime()
        {
            throw new TeamMemberInvalidOperationException("Engineer cannot decrease countersign time.");
        }

        public int RemainingCountersignTime
        {
            get
            {
                throw new TeamMemberInvalidOperationException("Engineer does not have a countersign time.");
            }
        }

        public int NumRejectedContracts
        {
            get
            {
                throw new TeamMemberInvalidOperationException("Engineer cannot count rejected contracts.");
            }
        }

        public bool IncreaseRejectedContracts()
        {
            throw new TeamMemberInvalidOperationException("Engineer cannot count rejected contracts.");
        }

        public string Id
        {
            get
            {
                return _id;
            }
        }

        public string CountryCode
        {
            get
            {
                return _countryCode;
            }
        }

        public override string SerializedData { 
			get
			{
                // The keys match those the constructor reads. remainingContractEvaluationTime is
                // always written as 0, because engineers have no evaluation timer.
                Dictionary<string, object> dict = new Dictionary<string, object>
				{
                    { "id", Id },
                    { "name", Name },
                    { "surname", Surname },
                    { "photo", Photo },
                    { "salary", Salary },
                    { "contractOffer", ContractOffer },
                    { "contractLength", ContractLength },
                    { "contractLengthOffer", ContractLengthOffer },
                    { "currentSalary", CurrentSalary },
                    { "contractStatus", ContractStatus },
					{ "countryCode", CountryCode},
                    { "remainingContractEvaluationTime", 0 }
				};

                // Each skill is added as its own serialized JSON string, and TeamMemberSkill's
                // string constructor reads that form back.
                List<string> skills = new List<string> ();
                foreach (KeyValuePair<SkillType,TeamMemberSkill> kp in _skills) {
                    skills.Add (kp.Value.SerializedData);
                }
                dict.Add ("skills", skills.ToArray());


                return Json.Serialize (dict);
            }
        }
	}
}
