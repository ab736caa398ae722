/*
 * Contract terms for members that can be hired. It covers salary and contract length, both current
 * and offered, the contract status, countdowns for evaluation and countersigning, and a
 * rejected-contracts tally whose increment returns a bool.
 */
using PrineFen.Teams;
using PrineFen.TeamMembersMarket;

namespace PrineFen.TeamMembers
{
	public interface IContractable
	{
		int FinancialValue
		{ get; }

		int Salary
		{ get; set; }

		int CurrentSalary
		{ get; set; }

		int OptimalSalary
		{ get; }

		int ContractOffer
		{ get; set; }

		int ContractLength
		{ get; set; }

		int ContractLengthOffer
		{ get; set; }

		ContractStatus ContractStatus
		{ get; set; }

		void DecreaseContractEvaluationTime
			( bool setToZero = false );

		int RemainingContractEvaluationTime
		{get;}

		void DecreaseRemainingCountersignTime();

		int RemainingCountersignTime
		{ get; }

		int NumRejectedContracts
		{ get; }

		bool IncreaseRejectedContracts();
	}
}
