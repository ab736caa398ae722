/*
 * Academy slot that trains at most one reserve driver. AssignMemberToSlot starts a TurnTimerSlot
 * whose expiry raises endTrainingEvent. FreeSlot or RemoveMemberFromSlot empties the slot and
 * starts the optional ClockTimerSlot, whose expiry clears the locked flag and raises
 * endLockSlotEvent. Only the driver's id is serialized, so after loading, RestoreSlot must run to
 * find the driver again, rebuild the academy item, and re-attach and resume both timers.
 * Subclasses set the training length through _GetTurnsToTraining and refresh their offer through
 * _Reset.
 */
using System;
using System.Collections.Generic;
using IxvoZo;
using TalleTix;
using PrineFen.TeamMembers;

namespace PrineFen.Academy
{
    [Serializable]
    public class GenericDriverTrainingSlot : IDriverTrainingSlot, ITrainingSlot<IDriver>
    {
        #region EVENTS

        public delegate void EndDriverTraining(IDriverTrainingSlot trainingSlot, IDriver driver);

        public delegate void EndLockSlot(IDriverTrainingSlot trainingSlot);

        public event EndDriverTraining endTrainingEvent;

        public event EndLockSlot endLockSlotEvent;

        public event Action<IDriverTrainingSlot, IDriver> OnMemberAssign;

        public event Action<IDriverTrainingSlot> OnSlotFreeing;

        #endregion EVENTS

        #region ATTRIBUTES

        /// <summary>
        /// Not serialized; _idDriver is stored instead and kept in step by the member setter.
        /// </summary>
        [NonSerialized]
        protected IDriver _member;

        [UnityEngine.SerializeField]
        protected string _idDriver;

        [UnityEngine.SerializeField]
        protected TurnTimerSlot _timerToTrainingMember;

        [UnityEngine.SerializeField]
        protected ClockTimerSlot _timerToUnlockSlot;

        [UnityEngine.SerializeField]
        protected bool _locked;

        [UnityEngine.SerializeField]
        protected SkillToTraining _selectedSkill;

        /// <summary>
        /// Not serialized; RestoreSlot looks it up again from _selectedSkill.
        /// </summary>
        [NonSerialized]
        protected AcademyDataItem _item;

        [UnityEngine.SerializeField]
        protected string _idSlot;

        [UnityEngine.SerializeField]
        protected List<SkillToTraining> _skills;

        [UnityEngine.SerializeField]
        protected List<ARadioOrder> _radioOrders;

        [UnityEngine.SerializeField]
        protected int _hardCurrency;
        #endregion ATTRIBUTES

        #region PROPERTIES

        /// <summary>
        /// Temps de duracio per a aquest tipus de training
        /// </summary>
        public TurnTimerSlot timerToTrainingMember
        {
            get { return _timerToTrainingMember; }
        }
        /// <summary>
        /// Temps que cal esperar el temps per tenir els punts
        /// d'experiència disponibles
        /// </summary>
        public ClockTimerSlot timerToUnlockSlot
        {
            get { return _timerToUnlockSlot; }
        }
        /// <summary>
        /// pot ser Null
        /// </summary>
        public IDriver member { 
            get { return _member; } 
            protected set {
                _member = value;
                if (member != null)
                    _idDriver = _member.Id;
                else
                    _idDriver = null;
            } }

        public string idSlot
        {
            get { return _idSlot; }
        }

        public List<SkillToTraining> skills
        {
            get { return _skills; }
            set { _skills = value; }
        }

        public List<ARadioOrder> radioOrders
        {
            get { return _radioOrders; }
            set { _radioOrders = value; }
        }
        public int hardCurrency
        {
            get { return _hardCurrency; }
            set { _hardCurrency = value; }
        }

        public bool isFree
        {
            get { return member == null; }
        }

        /// <summary>
        /// True when there is no unlock clock, or when its timeLeft is exactly 0, as it is before
        /// any start and after StopTimer for a positive timeCost.
        /// </summary>
        public bool isUnLock
        {
            get { return timerToUnlockSlot == null || timerToUnlockSlot.timeLeft == 0; }
        }

        /// <summary>
        /// Independent of isUnLock: AssignMemberToSlot checks isUnLock, not this flag, and
        /// ExpiredTimeToUnlock sets this flag back to false.
        /// </summary>
        public bool isLocked
        {
            get { return _locked; }
            set { _locked = value; }
        }

        public bool IsTimerActive
        {
            get
            {
                return timerToUnlockSlot != null && timerToUnlockSlot.timeLeft > 0;
            }
        }

        #endregion PROPERTIES

        #region CONSTRUCTORS

        public GenericDriverTrainingSlot(string idSlot, List<SkillToTraining> skills, List<ARadioOrder> radioOrders, int hardCurrency,
            TurnTimerSlot timerToTrainingMember, ClockTimerSlot timerToUnlockSlot = null, bool locked = false)
        {
            _idSlot = idSlot;
            _timerToTrainingMember = timerToTrainingMember;
            // Removing before adding leaves the handler attached exactly once, even if this timer
            // object already carried it; timerToTrainingMember is dereferenced here, so it must
            // not be null.
            _timerToTrainingMember.expiredEvent -= ExpiredTimeToTraining;
            _timerToTrainingMember.expiredEvent += ExpiredTimeToTraining;

            _timerToUnlockSlot = timerToUnlockSlot;
            if (_timerToUnlockSlot != null)
            {
                _timerToUnlockSlot.expiredEvent -= ExpiredTimeToUnlock;
                _timerToUnlockSlot.expiredEvent += ExpiredTimeToUnlock;
            }

            _skills = skills;
            _radioOrders = radioOrders;
            _hardCurrency = hardCurrency;
            _locked = locked;
        }

        #endregion CONSTRUCTORS

        #region METHODS

        public bool AssignMemberToSlot(IDriver driver)
        {
            if (driver == null)
                return false;

            // Rejects an occupied slot and one whose unlock clock is still counting.
            if (!isFree || !isUnLock)
                return false;

            member = driver;
            // Each assignment gets a fresh timer sized by _GetTurnsToTraining; with the base value
            // 0, StartTimer sets timeLeft to 0 and the first turn change gives 0 - 1 = -1, which
            // expires it.
            _timerToTrainingMember = new TurnTimerSlot(_GetTurnsToTraining());
            _timerToTrainingMember.expiredEvent -= ExpiredTimeToTraining;
            _timerToTrainingMember.expiredEvent += ExpiredTimeToTraining;
            timerToTrainingMember.StartTimer();

            if (OnMemberAssign != null)
                OnMemberAssign((IDriverTrainingSlot) this, driver);

            return true;
        }

        /// <summary>
        /// Returns the previous driver, or null if the slot was free; the isFree check
        /// short-circuits, so member is only read when it is set.
        /// </summary>
        public IDriver RemoveMemberFromSlot()
        {
            IDriver returnableMember = member;
            if (!isFree && member.isLockedInTraining)
                member.UnlockTraining();

            member = null;
            timerToTrainingMember.StopTimer();
            // _Reset runs after the driver is cleared and the training timer is stopped, so
            // subclasses can replace the offer on an empty slot.
            _Reset();

            if (timerToUnlockSlot != null)
                timerToUnlockSlot.StartTimer();

            return returnableMember;
        }

        public int hardCurrencyToEndTraining
        {
            get
            {
                // Whole turns left times the per-turn price, e.g. 3.0 turns left with HCTurnSkip 5
                // costs 15.
                return ((int)timerToTrainingMember.timeLeft) * AppConfiguration.instance.HCTurnSkip;
            }
        }

        /// <summary>
        /// Each call takes one turn off the training timer and, if that reaches 0 or below, ends
        /// training through endTrainingEvent.
        /// </summary>
        public void BuyTurns(int hardCurrency)
        {
            int realTurns = 1;
            timerToTrainingMember.AddTime(realTurns);
        }

        public virtual void FreeSlot()
        {
            // member must be set here; EndTraining is called while it still is, before
            // RemoveMemberFromSlot clears it.
            member.EndTraining(this);
            RemoveMemberFromSlot();

            if (OnSlotFreeing != null)
                OnSlotFreeing((IDriverTrainingSlot)this);
        }

        ~GenericDriverTrainingSlot()
        {
            timerToTrainingMember.expiredEvent -= ExpiredTimeToTraining;

            if (timerToUnlockSlot != null)
                timerToUnlockSlot.expiredEvent -= ExpiredTimeToUnlock;
        }

        private void ExpiredTimeToTraining()
        {
            // Fires from AddTime before the timer stops, passing the driver still in the slot.
            if (endTrainingEvent != null)
                endTrainingEvent(this, member);
        }
        private void ExpiredTimeToUnlock()
        {
            _locked = false;
            if (endLockSlotEvent != null)
                endLockSlotEvent(this);
        }
        protected virtual int _GetTurnsToTraining()
        {
            return 0;
        }

        public void RestoreSlot()
        {
            // A null or empty id means no driver was in training. Otherwise the driver is matched
            // by id among the user's reserve drivers, and member stays null if none matches.
            if (_idDriver != null && _idDriver.Length > 0)
            {
                foreach (IDriver driver in InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.ReserveDrivers)
                {
                    if (driver.Id == _idDriver)
                    {
                        member = driver;
                        break;
                    }
                }

                if (member != null)
                    member.RestoreTraining(this);
            }

            if (_selectedSkill != null)
                _item = InstantiatedSingleton<AcademyConfigurator>.Instance.GetSkill(_selectedSkill.skill);
            // ResumeTimer only restarts timers with time left, so expired timers stay idle after
            // their handlers are re-attached.
            if (_timerToUnlockSlot != null)
            {
                _timerToUnlockSlot.expiredEvent -= ExpiredTimeToUnlock;
                _timerToUnlockSlot.expiredEvent += ExpiredTimeToUnlock;
                timerToUnlockSlot.ResumeTimer();
            }
            if (_timerToTrainingMember != null)
            {
                _timerToTrainingMember.expiredEvent -= ExpiredTimeToTraining;
                _timerToTrainingMember.expiredEvent += ExpiredTimeToTraining;
                timerToTrainingMember.ResumeTimer();
            }
        }

        /// <summary>
        /// Stops both timers and drops the driver, skill, item and skill list; unlike
        /// RemoveMemberFromSlot, it neither starts the unlock clock nor calls _Reset.
        /// </summary>
        public void Clear()
        {
            if (_timerToUnlockSlot != null)
                _timerToUnlockSlot.StopTimer();
            _timerToTrainingMember.StopTimer();
            member = null;
            _idDriver = null;
            _selectedSkill = null;
            _item = null;
            _skills = null;
        }

        protected virtual void _Reset()
        {

        }

        #endregion METHODS
    }

    /// <summary>
    /// Pairs a skill type with the points a training adds to it.
    /// </summary>
    [Serializable]
    public class SkillToTraining
    {
        [UnityEngine.SerializeField]
        public SkillType skill;
        [UnityEngine.SerializeField]
        public int points;

        public SkillToTraining(SkillType skill, int points)
        {
            this.skill = skill;
            this.points = points;
        }
    }
}
