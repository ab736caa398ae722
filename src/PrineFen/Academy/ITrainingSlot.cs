/*
 * Training slot holding one trainable member: assign or remove it, track training by turns and
 * unlocking by clock, and buy turns with hard currency.
 */
using PrineFen.TeamMembers;

namespace PrineFen.Academy
{
    public interface ITrainingSlot<T> where T : ITrainable
    {
        string idSlot { get; }
        T member { get; }
        int hardCurrencyToEndTraining { get; }
        void BuyTurns(int hardCurrency);
        TurnTimerSlot timerToTrainingMember { get; }
        ClockTimerSlot timerToUnlockSlot { get; }
        bool AssignMemberToSlot(T member);
        T RemoveMemberFromSlot();
    }
}
