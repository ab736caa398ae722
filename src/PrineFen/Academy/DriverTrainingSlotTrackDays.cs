/*
 * Training slot without an unlock clock, so it always counts as unlocked. The item supplies the
 * reward passed as hardCurrency and the training length in turns.
 */
using System;
using System.Collections.Generic;
using PrineFen.TeamMembers;

namespace PrineFen.Academy
{
    [Serializable]
    public class DriverTrainingSlotTrackDays : GenericDriverTrainingSlot
    {

        public DriverTrainingSlotTrackDays(string idSlot, AcademyDataItem item)
            : base(idSlot, new List<SkillToTraining> { new SkillToTraining(item.SkillType, (int)(item.Improvement * 5)) }, 
                null ,item.SCReward, new TurnTimerSlot(item.TurnsToUnlock))
        {
            // Starts as SkillType.None, separate from the entry in _skills, until SetSkillToTrain
            // replaces both.
            _selectedSkill = new SkillToTraining(SkillType.None, (int)(item.Improvement * 5));
            _item = item;
        }

        public void SetSkillToTrain(SkillToTraining skill)
        {
            _selectedSkill = skill;
            _skills = new List<SkillToTraining>();
            _skills.Add(skill);
        }

        protected override int _GetTurnsToTraining()
        {
            return _item.TurnsToUnlock;
        }
    }
}
