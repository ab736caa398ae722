/*
 * Contract exposing a photo reference as a string.
 */
using UnityEngine;

using IxvoZo.Serialize;

namespace PrineFen.TeamMembers
{
	public interface IPhotoable
	{
		string Photo { get; }

	}
}
