/*
 * Offer outcomes: MemberNotInList, Accepted, Pending and Rejected.
 */
namespace PrineFen.TeamMembersMarket
{
	public enum OfferResponse
	{
		MemberNotInList,
		Accepted,
		Pending,
		Rejected
	}
}
