/*
 * Singleton that holds the driver academy's track-day and special-event training slots, persists
 * them as JSON through JsonUtility, and indexes every slot by its id in slotIDs. Slots enter the
 * index through the two setters or DeserializeJSON, and each path subscribes the controller to the
 * slot's end-of-training event once. After loading, _InitIfEmpty creates default slots for any
 * empty list and saves; it reads skills from AcademyConfigurator, so that table must already be
 * loaded. Clear tears everything down and then either deletes or saves the stored state.
 */
using PrineFen.Academy;
using PrineFen.TeamMembers;
using IxvoZo;
using Persistance;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace DradeVio.Academy
{
  [Serializable]
  public class DriverAcademyController : InstantiatedSingleton<DriverAcademyController>, PersistanceJSONInterface
  {
    /// <summary>
    /// The two lists are what JsonUtility writes and reads; slotIDs and lastEndTrainingTurn carry
    /// no SerializeField, so they are not stored.
    /// </summary>
    [SerializeField]
    protected List<DriverTrainingSlotTrackDays> _slotsTrackDays = new List<DriverTrainingSlotTrackDays>();
    [SerializeField]
    protected List<DriverTrainingSlotSpecialEvent> _slotsSpecialEvent = new List<DriverTrainingSlotSpecialEvent>();

    public ReadOnlyCollection<DriverTrainingSlotTrackDays> slotsTrackDays
    {
      get
      {
        return _slotsTrackDays.AsReadOnly();
      }
    }
    public ReadOnlyCollection<DriverTrainingSlotSpecialEvent> slotsSpecialEvent
    {
      get
      {
        return _slotsSpecialEvent.AsReadOnly();
      }
    }

    public void SetTrackDaysSlots(List<DriverTrainingSlotTrackDays> slotsTrackDays)
    {
      // The given list is kept by reference. Ids already in slotIDs are skipped, so their earlier
      // slot object stays indexed and is not subscribed again.
      this._slotsTrackDays = slotsTrackDays;
      foreach (DriverTrainingSlotTrackDays slot in _slotsTrackDays)
      {
        if (!slotIDs.ContainsKey(slot.idSlot))
        {
          slotIDs.Add(slot.idSlot, slot);
          // Removing before adding keeps the handler attached exactly once, even if this slot was
          // subscribed before.
          slot.endTrainingEvent -= Slot_endTrainingEvent;
          slot.endTrainingEvent += Slot_endTrainingEvent;
        }
      }
    }

    public void SetSpecialEventSlots(List<DriverTrainingSlotSpecialEvent> slotsSpecialEvent)
    {
      this._slotsSpecialEvent = slotsSpecialEvent;
      foreach (DriverTrainingSlotSpecialEvent slot in _slotsSpecialEvent)
      {
        if (!slotIDs.ContainsKey(slot.idSlot))
        {
          slotIDs.Add(slot.idSlot, slot);
          slot.endTrainingEvent -= Slot_endTrainingEvent;
          slot.endTrainingEvent += Slot_endTrainingEvent;
        }
      }
    }

    public void SetDriverOnSlot(GenericDriverTrainingSlot slot, IDriver driver)
    {
      driver.LockOnTrainingSlot(slot);
      // Saves the academy and then the user state right after the driver is locked onto the slot.
      this.Save();
      InstantiatedSingleton<UserState>.Instance.Save();
    }

    private Int32 lastEndTrainingTurn = -1;

    protected Dictionary<string, GenericDriverTrainingSlot> slotIDs = new Dictionary<string, GenericDriverTrainingSlot>();

    private void Slot_endTrainingEvent(IDriverTrainingSlot trainingSlot, IDriver driver)
    {
      // Records the turn in which training ended, then requests the end-of-training turn event
      // instance keyed by its type name; the returned object is not kept.
      lastEndTrainingTurn = InstantiatedSingleton<TurnController>.Instance.currTurn.numTurn;
      TurnEventAction.GetInstance<DriverAcademyEndTraninigAction>(
                typeof(DriverAcademyEndTraninigAction).ToString());
    }

    public DriverTrainingSlotTrackDays GetNextSlotTrackDaysFree()
    {
      // Returns the first slot in list order that is both free and unlocked, or null when none is.
      foreach (DriverTrainingSlotTrackDays slot in slotsTrackDays)
      {
        if (slot.isFree && slot.isUnLock)
        {
          return slot;
        }
      }
      return null;
    }
    public DriverTrainingSlotSpecialEvent GetNextSlotSpecialEventFree()
    {
      foreach (DriverTrainingSlotSpecialEvent slot in slotsSpecialEvent)
      {
        if (slot.isFree && slot.isUnLock)
        {
          return slot;
        }
      }
      return null;
    }
    /// <summary>
    /// Returns null for an unknown id instead of throwing.
    /// </summary>
    public GenericDriverTrainingSlot GetSlotWithID(string id)
    {
      if (slotIDs.ContainsKey(id))
      {
        return slotIDs[id];
      }
      return null;
    }

    void TurnController_Instance_changeTurnEvent(Turn newTurn)
    {
    }

    public void _InitIfEmpty()
    {
      // Default track days: one slot with the id trackDay and the Attack skill, which GetSkill
      // also supplies as its fallback.
      if (this.slotsTrackDays == null || this.slotsTrackDays.Count == 0)
      {
        List<DriverTrainingSlotTrackDays> slotTrackDays = new List<DriverTrainingSlotTrackDays>();
        AcademyDataItem skill = AcademyConfigurator.Instance.GetSkill(SkillType.Attack);
        DriverTrainingSlotTrackDays s = new DriverTrainingSlotTrackDays("trackDay", skill);
        slotTrackDays.Add(s);
        SetTrackDaysSlots(slotTrackDays);
      }

      // Default special events: two slots, special1 and special2, each with a random skill; only
      // the first slot's unlock timer is started here.
      if (this.slotsSpecialEvent == null || this.slotsSpecialEvent.Count == 0)
      {
        List<DriverTrainingSlotSpecialEvent> slotSpecialEvents = new List<DriverTrainingSlotSpecialEvent>();
        TurnTimerSlot tt = new TurnTimerSlot(999);
        ClockTimerSlot ct = new ClockTimerSlot(AppConfiguration.instance.waitTimeUnlockSeat);
        AcademyDataItem skill = AcademyConfigurator.Instance.GetRandomSkill();
        DriverTrainingSlotSpecialEvent s = new DriverTrainingSlotSpecialEvent("special1", skill, 3, tt, ct, false);
        s.timerToUnlockSlot.StartTimer();
        slotSpecialEvents.Add(s);

        skill = AcademyConfigurator.Instance.GetRandomSkill();
        tt = new TurnTimerSlot(999);
        ct = new ClockTimerSlot(AppConfiguration.instance.waitTimeUnlockSeat);
        DriverTrainingSlotSpecialEvent s2 = new DriverTrainingSlotSpecialEvent("special2", skill, 3, tt, ct, true);
        slotSpecialEvents.Add(s2);
        SetSpecialEventSlots(slotSpecialEvents);
      }
      // Saves even when neither list was empty.
      this.Save();
    }

    #region persistance
    public string GetPathID()
    {
      return "DriverAcademyState";
    }

    public void SetPathID(string id)
    {
      throw new Exception("method not implemented!");
    }

    public string GetJSONString()
    {
      return JsonUtility.ToJson(this, true);
    }

    public void DeserializeJSON(string jsonString)
    {
      // Overwrites the serialized lists in place. The index is then filled from them, and
      // RestoreSlot and the event subscription run only for ids not yet indexed.
      JsonUtility.FromJsonOverwrite(jsonString, this);
      foreach (DriverTrainingSlotTrackDays slot in _slotsTrackDays)
      {
        if (!slotIDs.ContainsKey(slot.idSlot))
        {
          slotIDs.Add(slot.idSlot, slot);
          slot.RestoreSlot();
          slot.endTrainingEvent -= Slot_endTrainingEvent;
          slot.endTrainingEvent += Slot_endTrainingEvent;
        }
      }
      foreach (DriverTrainingSlotSpecialEvent slot in _slotsSpecialEvent)
      {
        if (!slotIDs.ContainsKey(slot.idSlot))
        {
          slotIDs.Add(slot.idSlot, slot);
          slot.RestoreSlot();
          slot.endTrainingEvent -= Slot_endTrainingEvent;
          slot.endTrainingEvent += Slot_endTrainingEvent;
        }
      }
      // Fills in any list the JSON left empty, then saves.
      _InitIfEmpty();
    }
    #endregion

    public void Clear(bool delete)
    {
      // A fresh index means later setters or a load will register every id again.
      slotIDs = new Dictionary<string, GenericDriverTrainingSlot>();

      foreach (DriverTrainingSlotTrackDays slot in _slotsTrackDays)
      {
        slot.Clear();
      }
      foreach (DriverTrainingSlotSpecialEvent slot in _slotsSpecialEvent)
      {
        slot.Clear();
      }
      _slotsTrackDays = new List<DriverTrainingSlotTrackDays>();
      _slotsSpecialEvent = new List<DriverTrainingSlotSpecialEvent>();
      // Also resets the slot-available turn event to repeatable, as InitTurnable does.
      TurnEventAction.GetInstance<DriverAcademySlotAvailableAction>(typeof(DriverAcademySlotAvailableAction).ToString()).isRepetable = true;

      if (delete)
      {
        this.Delete();
      }
      else
      {
        this.Save();
      }
    }

    #region persistance events
    /// <summary>
    /// Both handlers save only when a singleton instance exists.
    /// </summary>
    private void OnApplicationQuit()
    {
      if (InstantiatedSingleton<DriverAcademyController>.IsInstanced())
      {
        InstantiatedSingleton<DriverAcademyController>.Instance.Save();
      }
    }

    private void OnApplicationPause()
    {
      if (InstantiatedSingleton<DriverAcademyController>.IsInstanced())
      {
        InstantiatedSingleton<DriverAcademyController>.Instance.Save();
      }
    }
    #endregion

    public void InitTurnable()
    {
      // Same remove-then-add pattern, so repeated calls leave one subscription to turn changes.
      InstantiatedSingleton<TurnController>.Instance.changeTurnEvent -= TurnController_Instance_changeTurnEvent;
      InstantiatedSingleton<TurnController>.Instance.changeTurnEvent += TurnController_Instance_changeTurnEvent;
      TurnEventAction.GetInstance<DriverAcademySlotAvailableAction>(
                typeof(DriverAcademySlotAvailableAction).ToString()).isRepetable = true;
    }

    public void EndSlotTraining(GenericDriverTrainingSlot slot)
    {
      // Only frees the slot; nothing is saved here.
      slot.FreeSlot();
    }
  }
}
