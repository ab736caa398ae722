/*
 * Builds the academy screen from three seats bound to the controller slots trackDay, special1 and
 * special2, and initialises them again on every Refresh. The two special slots are linked:
 * assigning a driver to one, or freeing one, can unlock the other and start its unlock timer, with
 * each handler applying its own condition. The seats' overlay events keep _overlayOpened current,
 * so the second tutorial tooltip appears only while no overlay is open. RefreshAnim replays the
 * enter animation without running the base completion logic.
 */
using UnityEngine;
using PrineFen;
using PrineFen.Academy;
using DradeVio.Academy;
using IxvoZo;
using DRAVINOR;
using TeamMembers = PrineFen.TeamMembers;

public class DriverAcademy : NavigationScreen
{
	public PlaceHolderUI titlePlaceholder;
	[SerializeField] private AcademySeat _trackDay;
	[SerializeField] private AcademySeat _special1;
	[SerializeField] private AcademySeat _special2;
	
	/// <summary>
	/// True between a seat's OnOverlayOpen and OnOverlayClose; the delayed tooltip in
	/// _CheckTutorial reads it.
	/// </summary>
	private bool _overlayOpened;
	/// <summary>
	/// Marks an enter animation started by RefreshAnim, so OnEnterAnimComplete returns to Idle
	/// instead of running the base completion.
	/// </summary>
	private bool _refreshing;
	protected override void Awake()
	{
		base.Awake();
		titlePlaceholder.eventLoadPlaceHolder += (RectTransform prefab) => {
			Title title = prefab.GetComponent<Title>();
			title.titleName = Translate.l("Academy.DriverAcademy");
		};
		
		_trackDay.OnOverlayOpen += _OnOverlayOpen;
		_special1.OnOverlayOpen += _OnOverlayOpen;
		_special2.OnOverlayOpen += _OnOverlayOpen;
		
		_trackDay.OnOverlayClose += _OnOverlayClose;
		_special1.OnOverlayClose += _OnOverlayClose;
		_special2.OnOverlayClose += _OnOverlayClose;
	}

	void _OnOverlayClose()
	{
		_overlayOpened = false;
		_CheckTutorial();
	}

	void _OnOverlayOpen()
	{
		_overlayOpened = true;
	}
	
	public override void EnterScreen()
	{
		base.EnterScreen();

		Refresh();
		_CheckTutorial();
	}

	public override void Refresh()
	{
		base.Refresh();
		// The controller is prepared before any slot is looked up by ID.
		DriverAcademyController.Instance._InitIfEmpty();

		_FillTrackDaySeat();
		_FillSpecialsSeat();
	}
	
	void _FillTrackDaySeat()
	{
		GenericDriverTrainingSlot seat = DriverAcademyController.Instance.GetSlotWithID("trackDay");
		
		_trackDay.Init(seat);
	}
	
	void _FillSpecialsSeat()
	{
		GenericDriverTrainingSlot seat1 = DriverAcademyController.Instance.GetSlotWithID("special1");
		GenericDriverTrainingSlot seat2 = DriverAcademyController.Instance.GetSlotWithID("special2");

		_special1.Init(seat1);
		_special2.Init(seat2);

		// Refresh runs on every enter, so each handler is removed before it is added, which leaves
		// one subscription per slot event.
		_special1.Slot.OnMemberAssign -= _s1Special_OnMemberAssign;
		_special1.Slot.OnMemberAssign += _s1Special_OnMemberAssign;
		_special1.Slot.OnSlotFreeing -= _special1_Slot_OnSlotFreeing;
		_special1.Slot.OnSlotFreeing += _special1_Slot_OnSlotFreeing;
		
		_special2.Slot.OnMemberAssign -= _s2Special_OnMemberAssign;
		_special2.Slot.OnMemberAssign += _s2Special_OnMemberAssign;
		_special2.Slot.OnSlotFreeing -= _special2_Slot_OnSlotFreeing;
		_special2.Slot.OnSlotFreeing += _special2_Slot_OnSlotFreeing;
	}

	/// <summary>
	/// Assigning a driver to special1 unlocks special2 only while special2 is both free and locked.
	/// Its unlock timer then starts and the seat redraws from the new flags.
	/// </summary>
	void _s1Special_OnMemberAssign (IDriverTrainingSlot seat, TeamMembers.IDriver driver)
	{
		if(!_special2.Slot.isFree)
			return;

		if(_special2.Slot.isLocked)
		{
			_special2.Slot.isLocked = false;
			_special2.Slot.timerToUnlockSlot.StartTimer();
			_special2.RefreshSeat();
		}
	}
	
	void _s2Special_OnMemberAssign (IDriverTrainingSlot seat, TeamMembers.IDriver driver)
	{
		if(!_special1.Slot.isFree)
			return;

		if(_special1.Slot.isLocked)
		{
			_special1.Slot.isLocked = false;
			_special1.Slot.timerToUnlockSlot.StartTimer();
			_special1.RefreshSeat();
		}
	}

	/// <summary>
	/// Freeing special1 unlocks special2 only if special2 is locked and its timer is not active.
	/// Unlike the assign handler, this one does not require special2 to be free.
	/// </summary>
	void _special1_Slot_OnSlotFreeing (IDriverTrainingSlot seat)
	{
		if(_special2.Slot.isLocked && !_special2.Slot.IsTimerActive)
		{
			_special2.Slot.isLocked = false;
			_special2.Slot.timerToUnlockSlot.StartTimer();
			_special2.RefreshSeat();
		}
	}

	void _special2_Slot_OnSlotFreeing (IDriverTrainingSlot seat)
	{
		if(_special1.Slot.isLocked && !_special1.Slot.IsTimerActive)
		{
			_special1.Slot.isLocked = false;
			_special1.Slot.timerToUnlockSlot.StartTimer();
			_special1.RefreshSeat();
		}
	}
	
	void _CheckTutorial()
	{
		// Shows tooltip pu13. Its callback passes 5 to CallWaitFrameCoroutine and then shows pu15
		// only if no seat overlay has opened in the meantime.
		TooltipPopup tt = TooltipController.Instance.GetTTPPFromId("pu13");
		
		TooltipController.Instance.CreatePopup(tt.Id, GameObject.Find("TT" + tt.Id), 
		() => 
		{
			IxvoZo.Utils.CallWaitFrameCoroutine (() => 
			{
				if(!_overlayOpened)
				{
					tt = TooltipController.Instance.GetTTPPFromId("pu15");
					TooltipController.Instance.CreatePopup(tt.Id, GameObject.Find("TT" + tt.Id), null);
				}
			}, 5, this);
		});
	}

	void OnDestroy()
	{
		// Removes every subscription added in Awake and _FillSpecialsSeat. The slot handlers are
		// reached through Slot, so Refresh must have run to set it.
		_special1.Slot.OnMemberAssign -= _s1Special_OnMemberAssign;
		_special1.Slot.OnSlotFreeing -= _special1_Slot_OnSlotFreeing;
		
		_special2.Slot.OnMemberAssign -= _s2Special_OnMemberAssign;
		_special2.Slot.OnSlotFreeing -= _special2_Slot_OnSlotFreeing;

		_trackDay.OnOverlayOpen -= _OnOverlayOpen;
		_special1.OnOverlayOpen -= _OnOverlayOpen;
		_special2.OnOverlayOpen -= _OnOverlayOpen;
		
		_trackDay.OnOverlayClose -= _OnOverlayClose;
		_special1.OnOverlayClose -= _OnOverlayClose;
		_special2.OnOverlayClose -= _OnOverlayClose;
	}

	/// <summary>
	/// Fires the Enter trigger again and sets _refreshing so completion goes back to Idle. The
	/// seats are not initialised again here.
	/// </summary>
	public void RefreshAnim()
	{
		_isAnimating = true;
		_anim.SetTrigger ("Enter");
		_refreshing = true;
	}

	public override void OnEnterAnimComplete ()
	{
		if (_refreshing)
		{
			if (_anim != null)
				_anim.SetTrigger ("Idle");
			_refreshing = false;
		}
		else
			base.OnEnterAnimComplete ();
	}
}
