/*
 * Team member contract: name, surname, a full name shortened by default, and skills read or
 * increased by SkillType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using IxvoZo.Serialize;

namespace PrineFen.TeamMembers
{
	public interface ITeamMember : ISerializable
	{
		string Name { get; }

		string Surname { get; }

		String GetFullName( bool shortenName = true );

		bool AddSkillPoints( SkillType type, int value );

		TeamMemberSkill GetSkill( SkillType type );

		List<TeamMemberSkill> Skills { get; }
	}
}
