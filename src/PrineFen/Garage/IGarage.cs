/*
 * Garage contract that is serializable and identifiable. It looks up one area of development by
 * SkillType or one component by ComponentType, or lists all of either.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IxvoZo.Serialize;

using PrineFen.TeamMembers;

namespace PrineFen.Garage
{
	public interface IGarage : ISerializable, IIdentifiable
	{
		IAreaOfDevelopment GetAOD( SkillType type );

		IGarageComponent GetComponent( ComponentType type );

		IList<IAreaOfDevelopment> GetAODs();

		IList<IGarageComponent> GetComponents();
	}
}
