/*
 * Two notification ordering options: by date or by notReaded.
 */
using UnityEngine;

namespace PrineFen.Notifications
{
	public enum OrderBy
	{
		date,
		notReaded
	}
}
