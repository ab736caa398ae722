/*
 * Engineer contract adding a Role and a main SkillType to the shared member interfaces.
 */
using UnityEngine;

using IxvoZo.Serialize;

namespace PrineFen.TeamMembers
{
	public interface IEngineer : ISerializable, IIdentifiable, IContractable, ICountryable, IPhotoable, ITeamMember
	{
		EngineerRole Role { get; }

		SkillType MainAOD { get; }

	}
}
