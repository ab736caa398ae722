/*
 * Tracks one skill's progress: points earned, points not yet turned into levels, the current level
 * and its cap. Points become levels in whole multiples of PointsPerLevel, both in the clamping
 * constructor and in AddPoints, and the level never rises above the maximum. SerializedData and
 * the string constructor use the same key names, so a skill survives a round trip.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using IPMiniJSON;
using IxvoZo.Serialize;

namespace PrineFen.TeamMembers
{
	public class TeamMemberSkill : ISerializable
    {
        SkillType _type;
        int _totalPoints;
        int _startPoints;
        int _unspentPoints;
        int _pointsPerLevel;
        int _skillLevel;
        int _maxSkillLevel;

		/// <summary>
		/// Negative inputs are clamped to 0, and pointsPerLevel to at least 1, before any division.
		/// </summary>
		public TeamMemberSkill (SkillType type, int pointsPerLevel, int totalPoints = 0, int skillLevel = 0, int unspentPoints = 0, int max = 0, int startPoints = 0)
		{
			pointsPerLevel = pointsPerLevel < 1 ? 1 : pointsPerLevel;
			totalPoints = totalPoints < 0 ? 0 : totalPoints;
			skillLevel = skillLevel < 0 ? 0 : skillLevel;
			unspentPoints = unspentPoints < 0 ? 0 : unspentPoints;

			// Unspent points are turned into levels here. For example, pointsPerLevel 10,
			// unspentPoints 25, skillLevel 1 and max 5 give two level-ups: level 3, totalPoints
			// raised by 20, unspentPoints 5. The level is capped at max, but totalPoints still
			// grows by the full amount converted.
			if (unspentPoints >= pointsPerLevel)
			{
				int levelUps = unspentPoints / pointsPerLevel;
				skillLevel += levelUps;
				skillLevel = skillLevel >= max ? max : skillLevel;
				totalPoints += (levelUps * pointsPerLevel);
				unspentPoints %= pointsPerLevel;
			}

			_type = type;
			_pointsPerLevel = pointsPerLevel;
			_totalPoints = totalPoints;
			_skillLevel = skillLevel;
			_unspentPoints = unspentPoints;
            _maxSkillLevel = max;

            _startPoints = startPoints;
		}

        /// <summary>
        /// Every key must be present. Integers are unboxed as long, as MiniJSON returns them.
        /// </summary>
        public TeamMemberSkill (string serializedData)
        {
            var d = Json.Deserialize (serializedData) as Dictionary<string,object>;

            _type = (SkillType) Enum.Parse (
                typeof(SkillType),
                d ["type"] as string);

            _totalPoints = (int)(long)d ["totalPoints"];
            _unspentPoints = (int)(long)d ["unspentPoints"];
            _pointsPerLevel = (int)(long)d ["pointsPerLevel"];
            _skillLevel = (int)(long)d ["level"];
            _maxSkillLevel = (int)(long)d ["maxLevel"];
            _startPoints = (int)(long)d["startPoints"];
        }

		public SkillType Type {
			get { return _type; }
		}
		public int SkillLevel {
			get { return _skillLevel; }
		}
        public int MaxSkillLevel
        {
            get { return _maxSkillLevel; }
        }
        public int UnspentPoints {
			get { return _unspentPoints; }
		}
		public int TotalPoints {
			get { return _totalPoints; }
		}
        public int StartPoints {
            get { return _startPoints; }
        }
        /// <summary>
        /// True only when the level exactly equals the cap.
        /// </summary>
        public bool IsMaxSkill { get { return SkillLevel == MaxSkillLevel; } }

		/// <summary>
		/// Adds the points.
		/// </summary>
		/// <returns><c>true</c>, if the skill leveled up from the additional points, <c>false</c> otherwise.</returns>
		/// <param name="value">Value.</param>
		public bool AddPoints (int value)
		{
			// Both the total and the unspent pool grow by value. Then whole multiples of
			// PointsPerLevel become levels, and the remainder stays unspent.
			bool res = false;
			_totalPoints += value;
			_unspentPoints += value;

			int points = _unspentPoints / PointsPerLevel;
			// For example, with PointsPerLevel 10, unspent 4 and value 17: unspent becomes 21, so
			// two levels are gained and 1 point is left. The method still returns true when the
			// level is already at the cap and does not change.
			if (points > 0)
			{
				res = true;
				_skillLevel += points;
				_skillLevel = _skillLevel >= _maxSkillLevel ? _maxSkillLevel : _skillLevel;
				_unspentPoints = _unspentPoints % PointsPerLevel;
			}

			return res;
		}

		/// <summary>
		/// The setter stores any value without the constructor's clamp to at least 1.
		/// </summary>
		public int PointsPerLevel
		{
			get{ return _pointsPerLevel;}
			set{ _pointsPerLevel = value;}
		}


        public string SerializedData {
            get {
                Dictionary<string, object>  d  = new Dictionary<string, object>{
                    {"type", Type},
                    {"level", SkillLevel},
                    {"unspentPoints", UnspentPoints},
                    {"totalPoints", TotalPoints},
                    {"pointsPerLevel", PointsPerLevel},
                    {"maxLevel", MaxSkillLevel},
                    {"startPoints", StartPoints}
                };

                return Json.Serialize (d);
			}
        }



    }
}
