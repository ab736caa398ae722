/*
 * Driver training slot: adds skill and radio-order lists, a hard-currency value, and an operation
 * to restore the slot.
 */
using PrineFen.TeamMembers;
using System.Collections.Generic;

namespace PrineFen.Academy
{
    public interface IDriverTrainingSlot : ITrainingSlot<IDriver>
    {
        List<SkillToTraining> skills { get; }
        List<ARadioOrder> radioOrders { get; }
        int hardCurrency { get; }
        void RestoreSlot();
    }
}
