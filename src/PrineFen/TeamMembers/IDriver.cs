/*
 * Driver contract that merges the identity, ageing, bookmarking, contract, country, training,
 * photo and team-member interfaces. It adds talent, morale, base value, salary figures, Clone and
 * an optimal-salary lookup by reputation.
 */
using UnityEngine;

using IxvoZo.Serialize;
using PrineFen.TeamMembersMarket;

namespace PrineFen.TeamMembers
{
	public interface IDriver : ISerializable, IIdentifiable, IAgeable, IBookmarkable, IContractable, ICountryable, IDriverTrainable, IPhotoable, ITeamMember, ITrainable
	{
		int Talent { get;}

		int Morale { get;}

		MoraleType MoraleLevel { get;}

		int BaseValue { get; }

		void AddMorale( int value );

		int GetTotalImprovedPoints ();

		IDriver Clone();

		int PayedSalary { get; }

		int GetOptimalSalaryByReputation( int reputation );

		int HCDinerCost { get; }

		void DecreaseContractLengthTime( bool setToZero = false );
		
		void ResetNumRejectedContracts();
	}
}
