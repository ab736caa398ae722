/*
 * Overlay where the player pairs a reserve driver with a skill for one academy slot. EnterScreen
 * depends on _data, which SetObjectData sets from a DriverAcademyOverlayData. EnterScreen sets the
 * title, creates one SelectableSkill per offered skill and one DriverItemInfo per reserve driver,
 * and subscribes to their static OnSelect events; LeaveScreen removes those subscriptions. After
 * the enter animation, a coroutine animates the items in turn and shows a tooltip. StartTraining
 * checks the selection, sets the slot's skill target from AcademyConfigurator data and assigns the
 * driver through the controller.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using IxvoZo;
using PrineFen;
using PrineFen.Academy;
using DRAVINOR;
using DradeVio.Academy;
using TeamMembers = PrineFen.TeamMembers;

public class DriverAcademyOverlay : MellaNo.OverlayScreen, MellaNo.IBackable
{
	/// <summary>
	/// Payload built by AcademySeat.OnClick: the skills to offer and the slot the chosen driver
	/// will train in.
	/// </summary>
	public struct DriverAcademyOverlayData
	{
		public PrineFen.TeamMembers.SkillType[] skills;
		public PrineFen.Academy.GenericDriverTrainingSlot slot;
		
		public DriverAcademyOverlayData(PrineFen.TeamMembers.SkillType[] skills, GenericDriverTrainingSlot slot)
		{
			this.skills = skills;
			this.slot = slot;
		}
	}

	private DriverAcademyOverlayData _data;

	[SerializeField] private SelectableSkill _prefabSkill;
	[SerializeField] private DriverItemInfo _prefabDriver;
	[SerializeField] private Transform _skillsContainer;
	[SerializeField] private Transform _driversConatiner;
	[SerializeField] private Text _title;

	List<SelectableSkill> _listSkill = new List<SelectableSkill>();
	List<DriverItemInfo> _listDriver = new List<DriverItemInfo>();

	/// <summary>
	/// Both selections start from the preselected items and follow the OnSelect events;
	/// StartTraining reads both.
	/// </summary>
	TeamMembers.Driver _selectedDriver;
	TeamMembers.SkillType _selectedSkill;
	
	void _FillSkills()
	{
        for (int i = 0; i < _data.skills.Length; i++)
        {
            SelectableSkill skill = (SelectableSkill)Object.Instantiate(_prefabSkill);
            skill.transform.SetParent(_skillsContainer, false);
            // Only the first skill item is created selected, matching _selectedSkill below. At
            // least one skill is needed, because _listSkill[0] is read.
            skill.Init(_data.skills[i], i == 0);
            _listSkill.Add(skill);
        }
		
		_selectedSkill = _listSkill[0].SkillType;

		// OnSelect is static, so LeaveScreen has to remove this handler.
		SelectableSkill.OnSelect += SelectableSkill_OnSelect;
	}

	void SelectableSkill_OnSelect (SelectableSkill ss)
	{
		_selectedSkill = ss.SkillType;
        // For track days, changing the skill sets the slot's target at once: improvement times the
        // driver's points per level, truncated to an int, e.g. 0.5 × 30 gives 15.
        if (_data.slot.GetType() == typeof(DriverTrainingSlotTrackDays))
        {
            AcademyDataItem skill = AcademyConfigurator.Instance.GetSkill(_selectedSkill);
            ((DriverTrainingSlotTrackDays)_data.slot).SetSkillToTrain(new SkillToTraining(skill.SkillType, (int)(skill.Improvement * _selectedDriver.GetSkill(skill.SkillType).PointsPerLevel)));
        }
	}

	void _FillDrivers()
	{
        List<TeamMembers.IDriver> drivers = UserState.Instance.CurrentUser.Team.ReserveDrivers;
		
		bool foundAvailable = false;
		bool preselect = false;
		int posSelect = 0;
		for (int i = 0; i < drivers.Count; i++)
		{
            DriverItemInfo driver = (DriverItemInfo)Object.Instantiate(_prefabDriver);
            driver.transform.SetParent(_driversConatiner, false);

			// The first driver not locked in training is preselected and its index is kept in
			// posSelect; all other items are created unselected. If every driver is locked,
			// posSelect stays 0 and driver 0 becomes _selectedDriver without showing as selected.
			// At least one reserve driver is needed.
			if(!((TeamMembers.Driver)drivers[i]).isLockedInTraining && !foundAvailable)
			{
				foundAvailable = true;
				preselect = true;
				posSelect = i;
			}
			else
				preselect = false;
			
			driver.Init((TeamMembers.Driver)drivers[i], preselect, _data.slot);
			_listDriver.Add(driver);
		}

		_selectedDriver = _listDriver[posSelect].Driver;
		DriverItemInfo.OnSelect += DriverItemInfo_OnSelect;
	}
	
	void DriverItemInfo_OnSelect (DriverItemInfo di)
	{
		_selectedDriver = di.Driver;
	}

	#region implemented abstract members of DialogScreen
	public override void EnterScreen ()
	{
		screenType = MellaNo.OverlayScreens.DriverAcademyOverlay;
        // The title depends on the exact slot type: track day, or special event for any other
        // type.
        if (_data.slot.GetType() == typeof(DriverTrainingSlotTrackDays))
			_title.text = Translate.l("Academy.Trackday");
		else
			_title.text = Translate.l("Academy.SpecialEvent");
        
		_FillSkills();
		_FillDrivers();
	}
	
	public override void LeaveScreen ()
	{	
		SelectableSkill.OnSelect -= SelectableSkill_OnSelect;
		DriverItemInfo.OnSelect -= DriverItemInfo_OnSelect;
	}
	
	/// <summary>
	/// Unboxes the payload; data of any other type throws an InvalidCastException.
	/// </summary>
	public override void SetObjectData (object data)
	{
		base.SetObjectData (data);
        _data = (DriverAcademyOverlayData)data;
    }

	public override void EnterAnimationComplete ()
	{
		base.EnterAnimationComplete ();
		StartCoroutine(_Animate());
	}
	
	IEnumerator _Animate()
	{
		// Waits 0.1 s, animates each skill item 0.1 s apart, waits again, does the same for each
		// driver item, then shows tooltip pu14.
		yield return new WaitForSeconds(0.1f);
		
		for (int i = 0; i < _listSkill.Count; i++) 
		{
			_listSkill[i].Animate();
			yield return new WaitForSeconds(0.1f);
		}
		
		yield return new WaitForSeconds(0.1f);
		
		for (int i = 0; i < _listDriver.Count; i++) 
		{
			_listDriver[i].Animate();
			yield return new WaitForSeconds(0.1f);
		}
		
		_CheckTutorial();
		yield return null;
	}
	
	#endregion
	#region IBackable implementation
	
	public void Back ()
	{
		CloseOverlay();
	}
	
	#endregion
	
	public void StartTraining()
	{
		// Training starts only when a skill is set, a driver is selected and that driver is not
		// locked. Otherwise the no-reserve-driver modal appears, and its confirm action changes to
		// the market screen and closes this overlay.
		if(_selectedSkill != PrineFen.TeamMembers.SkillType.None && _selectedDriver != null && !_selectedDriver.isLockedInTraining)
		{
			// A skill already at maximum only shows a modal; the slot is left unchanged and the
			// overlay stays open.
			if (_selectedDriver.GetSkill(_selectedSkill).IsMaxSkill)
			{
				MellaNo.ScreenManager.Instance.OpenModal(
					MellaNo.ModalScreens.GenericMessageModal,
					new DRAVINOR.GenericModalMessage.GenericModalMessageVO(Translate.l("Academy.Modal.MaxSkill.Title"), Translate.lf("Academy.Modal.MaxSkill.Message", Translate.l("SkillType." + _selectedSkill)), Translate.l("Generic.OK"), null, AppConfiguration.instance.defaultDecisionTimeSprite, string.Empty), null, null);
			}
			else
			{
                // Track day slots get a full SkillToTraining, and special event slots get only the
                // points per level. A slot of any other exact type returns without assigning the
                // driver or closing the overlay.
                if (_data.slot.GetType() == typeof(DriverTrainingSlotTrackDays))
                {
                    AcademyDataItem skill = AcademyConfigurator.Instance.GetSkill(_selectedSkill);
                    ((DriverTrainingSlotTrackDays)_data.slot).SetSkillToTrain(new SkillToTraining(skill.SkillType, (int)(skill.Improvement * _selectedDriver.GetSkill(skill.SkillType).PointsPerLevel)));
                }
                else if (_data.slot.GetType() == typeof(DriverTrainingSlotSpecialEvent))
			    {
				    AcademyDataItem skill = AcademyConfigurator.Instance.GetSkill (_selectedSkill);
                    ((DriverTrainingSlotSpecialEvent)_data.slot).ConfigSkillToTrain(_selectedDriver.GetSkill(skill.SkillType).PointsPerLevel);
			    }
                else
                    return;
				
				// The driver is assigned only after the slot's target is set, and then the overlay
				// closes.
				DriverAcademyController.Instance.SetDriverOnSlot(_data.slot, _selectedDriver);
				CloseOverlay();
			}
		}
		else
		{
			MellaNo.ScreenManager.Instance.OpenModal(
				MellaNo.ModalScreens.GenericMessageModal,
				new DRAVINOR.GenericModalMessage.GenericModalMessageVO(Translate.l("Academy.Modal.NoReserveDriver.Title"), Translate.l("Academy.Modal.NoReserveDriver.Message"), Translate.l("market.screen_title"), null, AppConfiguration.instance.defaultDecisionTimeSprite, Translate.l("Generic.Cancel")),
				() =>
				{
					MellaNo.ScreenManager.Instance.ChangeScreen(MellaNo.GameScreens.Market, false, null, true);
					MellaNo.ScreenManager.Instance.CloseOverlay(this);
				},
				() =>
				{
				});
		}
	}

	void _CheckTutorial()
	{
		TooltipPopup tt = TooltipController.Instance.GetTTPPFromId("pu14");
		
		TooltipController.Instance.CreatePopup(tt.Id, GameObject.Find("TT" + tt.Id), null);
	}
}
