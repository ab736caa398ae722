using UnityEngine;
using System.Collections.Generic;
using TalleTix;
using IPMiniJSON;

namespace PrineFen.TeamMembers
{
	/// <summary>
	/// Base for team members loaded from a MiniJSON string. The parsed dictionary stays in _data so
	/// subclasses can read their own keys.
	/// </summary>
	public abstract class AbstractTeamMember : IxvoZo.Serialize.ISerializable, ITeamMember
    {
		/// <summary>
		/// The team member toolbox.
		/// </summary>
        protected TeamMemberToolbox _toolbox;
		/// <summary>
		/// The _data.
		/// </summary>
		protected Dictionary<string, System.Object> _data;
		/// <summary>
		/// The _name.
		/// </summary>
		protected string _name;
		/// <summary>
		/// The _surname.
		/// </summary>
		protected string _surname;
		/// <summary>
		/// The _skills.
		/// </summary>
		protected Dictionary<SkillType, TeamMemberSkill> _skills;
		/// <summary>
		/// Gets the serialized data.
		/// </summary>
		/// <value>The serialized data.</value>
        public abstract string SerializedData { get; }
        /// <summary>
        /// Initializes a new instance of the <see cref="PrineFen.TeamMembers.AbstractTeamMember"/> class.
        /// </summary>
        public AbstractTeamMember()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="PrineFen.TeamMembers.AbstractTeamMember"/> class.
        /// </summary>
        /// <param name="serializedData">Serialized data.</param>
		public AbstractTeamMember(string serializedData)
		{
			// A non-object JSON value makes the cast yield null, and the next reads then throw.
			// The keys name, surname and skills are required.
			_data = Json.Deserialize(serializedData) as Dictionary<string, System.Object>;
            // Only this constructor sets _toolbox; after the parameterless one it stays null.
            _toolbox = IxvoZo.InstantiatedSingleton<TeamMemberToolbox>.Instance;
			_name = _data["name"] as string;
			_surname = _data["surname"] as string;

			// Each element is one skill's own serialized string. A non-string element makes the
			// foreach cast throw.
			List<System.Object> skills = (List<System.Object>)_data["skills"];

			_skills = new Dictionary<SkillType, TeamMemberSkill>();

			foreach (string skillString in skills)
			{
				TeamMemberSkill member = new TeamMemberSkill(skillString);
				// Dictionary.Add throws on a repeated skill type, so saved data may hold each type
				// only once.
				_skills.Add(member.Type, member);
			}
		}

        #region public interface
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
		public string Name
        {
            get
            {
                return _name;
            }
        }
        /// <summary>
        /// Gets the surname.
        /// </summary>
        /// <value>The surname.</value>
        public string Surname
        {
            get
            {
                return _surname;
            }
        }
        /// <summary>
        /// Gets the full name.
        /// </summary>
        /// <returns>The full name.</returns>
        /// <param name="shortenName">If set to <c>true</c> shorten name.</param>
        public string GetFullName(bool shortenName = true)
        {
            if(shortenName)
            {
                // The short form keeps the first character of the name: "Ann" and "Lee" give "A.
                // Lee". An empty name throws.
                return string.Format("{0}. {1}", _name[0], _surname);
            }
            return string.Format("{0} {1}", _name, _surname);
        }
        /// <summary>
        /// Gets the skills.
        /// </summary>
        /// <value>The skills.</value>
        public List<TeamMemberSkill> Skills
        {
            get
            {
                // Returns a new list, so changing it leaves _skills alone, but the skill objects
                // themselves are shared.
                List<TeamMemberSkill> values = new List<TeamMemberSkill>();
                foreach(TeamMemberSkill skill in _skills.Values)
                {
                    values.Add(skill);
                }
                return values;
            }
        }
        /// <summary>
        /// Gets the skill.
        /// </summary>
        /// <returns>The skill.</returns>
        /// <param name="type">Type.</param>
        public TeamMemberSkill GetSkill(SkillType type)
        {
            TeamMemberSkill skill;
            if (_skills.TryGetValue(type, out skill))
            {
                return skill;
            }
            // A missing skill throws here, whereas AddSkillPoints returns false instead.
            throw new TeamMemberInvalidDataException("Team Member skill named " + type + " not found.");
        }
        /// <summary>
        /// Adds the skill points.
        /// </summary>
        /// <returns><c>true</c>, if skill points was added, <c>false</c> otherwise.</returns>
        /// <param name="type">Type.</param>
        /// <param name="value">Value.</param>
        public bool AddSkillPoints(SkillType type, int value)
        {
            if (_skills.ContainsKey(type))
            {
                return _skills[type].AddPoints(value);
            }
            return false;
        }
        #endregion
    }
}
