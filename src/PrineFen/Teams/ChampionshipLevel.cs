/*
 * Championship tiers from Kart up to Tier5, with MAX ending the list.
 */
using UnityEngine;

using IxvoZo.Serialize;

namespace PrineFen.Teams
{
	public enum ChampionshipLevel
	{
		Kart, Tier1, Tier2, Tier3, Tier4, Tier5, MAX
	}
}
