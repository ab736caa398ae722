/*
 * Ageing contract: Age, two GetOlder overloads returning bool, and a CanRetire flag.
 */
using UnityEngine;

using IxvoZo.Serialize;

namespace PrineFen.TeamMembers
{
	public interface IAgeable
	{
		int Age { get; }

		bool GetOlder();

		bool GetOlder( int yearsPassed );

		bool CanRetire { get; }
	}
}
