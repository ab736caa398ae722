/*
 * Garage component contract exposing type, level, status and remaining development time. Upgrade
 * and Install report success as a bool, DecreaseDevelopmentTime can zero the timer, and
 * ApplyComponentToCarSkills takes an ICar.
 */
using System;
using UnityEngine;

using PrineFen.Cars;

using IxvoZo.Serialize;

namespace PrineFen.Garage
{
	public interface IGarageComponent : ISerializable
	{
		ComponentType Type { get; }

		int Level { get; }
		// metodo per upgrade di livello
		bool Upgrade();

		bool Install();

		void DecreaseDevelopmentTime( bool setToZero = false);

		int RemainingDevelopmentTime { get; }

		void ForceLevel( int level);

		void ResetLevel();

		ComponentStatus Status { get; }

		void ApplyComponentToCarSkills( ICar car );
	}
}
