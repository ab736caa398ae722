/*
 * Extends ITrainable by locking onto an IDriverTrainingSlot, which reports success, and by ending
 * or restoring training on a slot.
 */
using UnityEngine;

using IxvoZo.Serialize;
using PrineFen.Academy;

namespace PrineFen.TeamMembers
{
	public interface IDriverTrainable : ITrainable
	{
		IDriverTrainingSlot lockedOnTrainingSlot { get; }

		bool LockOnTrainingSlot(IDriverTrainingSlot slot);

		void EndTraining( IDriverTrainingSlot slot );

		void RestoreTraining( IDriverTrainingSlot slot );
	}
}
