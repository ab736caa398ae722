/*
 * Contract exposing a Bookmarked flag that can be read and set.
 */
using UnityEngine;

using IxvoZo.Serialize;

namespace PrineFen.TeamMembers
{
	public interface IBookmarkable
	{
		bool Bookmarked{get;set;}
	}
}
