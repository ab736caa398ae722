/*
 * Training lock contract: query whether the member is locked, and release the lock.
 */
using UnityEngine;

using IxvoZo.Serialize;

namespace PrineFen.TeamMembers
{
	public interface ITrainable
	{
		bool isLockedInTraining { get; }

		void UnlockTraining();
	}
}
