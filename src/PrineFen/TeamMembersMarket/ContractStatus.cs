/*
 * Contract states: Contractable, InEvaluation, SignedContract, RejectedContract and OwnedByUser.
 */
using UnityEngine;

namespace PrineFen.TeamMembersMarket
{
	public enum ContractStatus
	{
		Contractable,
		InEvaluation,
		SignedContract,
		RejectedContract,
		OwnedByUser
	}
}
