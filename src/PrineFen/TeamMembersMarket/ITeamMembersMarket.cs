/*
 * Generic serializable market exposing its available members as a List.
 */
using System.Collections.Generic;
using UnityEngine;

using IxvoZo.Serialize;

namespace PrineFen.TeamMembersMarket
{
	public interface ITeamMembersMarket<T> : ISerializable
	{
		List<T> AvailableMembers { get; }
	}
}
