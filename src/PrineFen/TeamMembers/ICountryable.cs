/*
 * Contract exposing a member's country code as a string.
 */
using UnityEngine;

using IxvoZo.Serialize;

namespace PrineFen.TeamMembers
{
	public interface ICountryable
	{
		string CountryCode
		{ get; }

	}
}
