/*
 * Training slot that offers one randomly chosen skill. The base gets an empty skill list, which
 * the constructor refills with the item's skill, and after each removal _Reset draws a new skill
 * from AcademyConfigurator.
 */
using System;
using System.Collections.Generic;
using PrineFen.TeamMembers;
using IxvoZo;

namespace PrineFen.Academy
{
    [Serializable]
    public class DriverTrainingSlotSpecialEvent : GenericDriverTrainingSlot
    {
        private int _driverPointsPerLevel;

        public DriverTrainingSlotSpecialEvent(string idSlot, AcademyDataItem item, int hardCurrency, 
            TurnTimerSlot timeToTraining, ClockTimerSlot timeToUnlock, bool locked)
            : base(idSlot, new List<SkillToTraining>(), null ,hardCurrency , timeToTraining, timeToUnlock, locked)
        {
            _skills = new List<SkillToTraining>();
            _selectedSkill = new SkillToTraining(item.SkillType, (int)(item.Improvement * 5));
            _item = item;
            _skills.Add(_selectedSkill);
        }

        /// <summary>
        /// Swaps in a new list holding the same _selectedSkill object, with points =
        /// (int)(Improvement * driverPointForLevel), e.g. 0.5 * 10 = 5.
        /// </summary>
        public void ConfigSkillToTrain(int driverPointForLevel)
        { 
            _skills = new List<SkillToTraining>();
            _driverPointsPerLevel = driverPointForLevel;
            _selectedSkill.points = (int)(_item.Improvement * _driverPointsPerLevel);
            _skills.Add(_selectedSkill);
        }

        /// <summary>
        /// base.FreeSlot restarts the unlock clock through RemoveMemberFromSlot; this override
        /// stops it again and marks the slot locked.
        /// </summary>
        public override void FreeSlot()
        {
            base.FreeSlot();

            isLocked = true;
            timerToUnlockSlot.StopTimer();
        }

        protected override int _GetTurnsToTraining()
        {
            return _item.TurnsToUnlock;
        }

        /// <summary>
        /// Until ConfigSkillToTrain has run, _driverPointsPerLevel is 0, so the newly drawn skill
        /// gets 0 points.
        /// </summary>
        protected override void _Reset()
        {
            base._Reset();
            _item = InstantiatedSingleton<AcademyConfigurator>.Instance.GetRandomSkill();
            _selectedSkill = new SkillToTraining(_item.SkillType, (int)(_item.Improvement * _driverPointsPerLevel));
            ConfigSkillToTrain(_driverPointsPerLevel);
        }
    }
}
