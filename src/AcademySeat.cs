/*
 * Drives one academy seat from a training slot. Init binds the slot and looks up the Button, then
 * RefreshSeat chooses exactly one of four display states from the slot's isFree, isUnLock and
 * isLocked flags and fills the matching panels. A click opens the academy overlay when reserve
 * drivers exist. OnSkip spends hard currency to stop the training timer. OnUpgrade opens the
 * rewards overlay and then ends the slot's training through the academy controller. The owning
 * screen listens to OnOverlayOpen and OnOverlayClose, and _skippedTurns carries a skip into the
 * next refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AcademySeat : MonoBehaviour {
	[SerializeField] private Image _outline;
	[SerializeField] private Image _splash;
	[SerializeField] private Image _skillLogo;
	[SerializeField] private Image _skillLogoInTrain;
	[SerializeField] private DriverPhotoUI _driverImage;
	[SerializeField] private Text _label;
	[SerializeField] private Text _trainingType;
	[SerializeField]	private Text _skillTrainable;
	[SerializeField] private Text _skillInTraining;
	[SerializeField] private Text _inTrainigRoundLeft;
	[SerializeField] private Text _inTrainingSkipHC;
	[SerializeField] private Text _timerLockLeft;

	[SerializeField] private GameObject _stripe;
	[SerializeField] private GameObject _inTrainingP;
	[SerializeField] private GameObject _timeLockP;
	[SerializeField] private GameObject _skipButton;
	[SerializeField] private GameObject _upgradeButton;
	[SerializeField] private GameObject _lockPanel;
	
	[SerializeField] private Color _freeColor = Color.white;
	[SerializeField] private Color _inTrainingColor = Color.white;
	[SerializeField] private Color _waitColor = Color.white;
	
	[SerializeField]private Slider _inTrainingProgress;
	[SerializeField]	private DriverAcademy _academyScreen;

	public event System.Action OnOverlayOpen;
	public event System.Action OnOverlayClose;
	
	/// <summary>
	/// The slot this seat displays; it is null until Init, and RefreshSeat does nothing while it is
	/// null.
	/// </summary>
	private PrineFen.Academy.GenericDriverTrainingSlot _slot;
	private Button _btn;
	/// <summary>
	/// Set by OnSkip and consumed by the next _FillInTraining, which then tweens the bar to full
	/// instead of computing it from the timer, and clears the flag.
	/// </summary>
	private bool _skippedTurns;
#region Properties
	public PrineFen.Academy.GenericDriverTrainingSlot Slot {
		get { return _slot; }
	}
	#endregion
	
	void Awake()
	{
		_skippedTurns = false;
	}

	public void Init(PrineFen.Academy.GenericDriverTrainingSlot slot)
	{
		_slot = slot;

		// The Button is fetched on every Init and starts non-interactive. Only _FillAvailable
		// turns it on, so the seat is clickable only while its slot is free, unlocked and not
		// locked.
		_btn = GetComponent<Button>();
		_btn.interactable = false;
		
		RefreshSeat();
	}

	public void RefreshSeat()
	{
		// this != null uses Unity's overloaded comparison, so a refresh that reaches a destroyed
		// seat, such as a late overlay callback, does nothing.
		if(this != null && _slot != null) {
			// These toggles use the same flag tests as the branches below, so exactly one panel is
			// active. Free and unlocked shows the stripe, occupied and unlocked shows the training
			// panel, not unlocked shows the timer panel, and isLocked shows the lock panel
			// whatever the other flags are.
			_stripe.SetActive(_slot.isFree && _slot.isUnLock && !_slot.isLocked);
			_inTrainingP.SetActive(!_slot.isFree && _slot.isUnLock && !_slot.isLocked);
			_timeLockP.SetActive(!_slot.isUnLock && !_slot.isLocked);
			_lockPanel.SetActive(_slot.isLocked);

			if(_slot.isFree && _slot.isUnLock && !_slot.isLocked)
				_FillAvailable();
			else if(!_slot.isFree && _slot.isUnLock && !_slot.isLocked)
				_FillInTraining();
			else if(!_slot.isUnLock && !_slot.isLocked)
				_FillWaitToUnlock();
			else if(_slot.isLocked)
				_FillLocked();
		}
	}

	void _FillAvailable()
	{
		_FillCommonState();
		
		_outline.color = _freeColor;
        // The exact runtime type is compared. Track day slots are offered four skills in OnClick,
        // so they show the all-skills logo. Other slots show the name and logo of their first
        // skill, so skills must not be empty.
        if (_slot.GetType() == typeof(PrineFen.Academy.DriverTrainingSlotTrackDays))
        {
            _skillTrainable.text = Translate.l("Academy.SelectSkill");
            _skillLogo.sprite = IxvoZo.SpritesCache.Instance.GetItemWithKey("Sprites/Academy/academy-allskills-logo");
        }
        else
        {
            // Sprite keys use the lowered skill name, e.g. Attack gives
            // Sprites/Academy/academy-attack-logo.
            _skillTrainable.text = Translate.l(string.Format("SkillType.{0}", _slot.skills[0].skill.ToString()));
            _skillLogo.sprite = IxvoZo.SpritesCache.Instance.GetItemWithKey(string.Format("Sprites/Academy/academy-{0}-logo", _slot.skills[0].skill.ToString().ToLower()));
        }
        _btn.interactable = true;
	}

	void _FillInTraining()
	{
		_FillCommonState();
		_outline.color = _inTrainingColor;
		
		_skillLogoInTrain.sprite = IxvoZo.SpritesCache.Instance.GetItemWithKey(string.Format("Sprites/Academy/academy-{0}-logo", _slot.skills[0].skill.ToString().ToLower()));
		_skillInTraining.text = Translate.l(string.Format("SkillType.{0}", _slot.skills[0].skill.ToString()));

		// After a skip the timer is stopped, and DOTween moves the bar from its current value to 1
		// over 0.5 seconds. Otherwise progress is elapsed over total, e.g. timeCost 5 and timeLeft
		// 2 give (5 - 2) / 5 = 0.6.
		if(_skippedTurns)
		{
			_inTrainingProgress.DOValue(1f, 0.5f);
			_skippedTurns = false;
		}
		else
			_inTrainingProgress.value = ((float)_slot.timerToTrainingMember.timeCost - (float)_slot.timerToTrainingMember.timeLeft)/(float)_slot.timerToTrainingMember.timeCost;

		// While rounds remain, the skip button and its hard currency price are shown. At zero the
		// upgrade button replaces it and the round label shows the completion text.
		_skipButton.SetActive(_slot.timerToTrainingMember.timeLeft > 0);
		_upgradeButton.SetActive(_slot.timerToTrainingMember.timeLeft == 0);

		_driverImage.SetPhoto (_slot.member.Photo);
		if(_slot.timerToTrainingMember.timeLeft > 0)
		{
			_inTrainigRoundLeft.text = string.Format("{0}: <B>{1}</B>", Translate.l("Generic.RoundLeft"), _slot.timerToTrainingMember.timeLeft);
			_inTrainingSkipHC.text = _slot.hardCurrencyToEndTraining.ToString();
		}
		else
			_inTrainigRoundLeft.text = Translate.l("Academy.TrainingComplete");
		
		_btn.interactable = false;
	}
	
	void _FillWaitToUnlock()
	{
		_FillCommonState();
		_outline.color = _waitColor;

		// The remaining unlock time is shown at once, then _CountDown updates it every second from
		// one second onward.
		_timerLockLeft.text = IxvoZo.Utils.formatTimeSeconds((float)_slot.timerToUnlockSlot.timeLeft);
		InvokeRepeating("_CountDown", 1f, 1f);
		
		_btn.interactable = false;
	}
	
	void _FillLocked()
	{
		_FillCommonState();
		_outline.color = _waitColor;
		
		_btn.interactable = false;
	}
	
	/// <summary>
	/// Fills the splash, label and training-type text shared by all four states. Track day slots
	/// get the all-skills splash and an empty label; other slots use their first skill's splash and
	/// the special-event texts.
	/// </summary>
	void _FillCommonState()
	{
        if (_slot.GetType() == typeof(PrineFen.Academy.DriverTrainingSlotTrackDays))
        {
            _splash.sprite = IxvoZo.SpritesCache.Instance.GetItemWithKey("Sprites/Academy/academy-allskills-splash");
            _label.text = string.Empty;
            _trainingType.text = Translate.l("Academy.Trackday");
        }
        else
        {
            _splash.sprite = IxvoZo.SpritesCache.Instance.GetItemWithKey(string.Format("Sprites/Academy/academy-{0}-splash", _slot.skills[0].skill.ToString().ToLower()));
            _label.text = Translate.l("Academy.SpecialEvent");
            _trainingType.text = Translate.l(string.Format("Academy.SpecialEvent.{0}", _slot.skills[0].skill.ToString()));
        }	
	}
	
	/// <summary>
	/// Runs once per second through InvokeRepeating. When the unlock timer is no longer positive,
	/// it cancels itself and calls RefreshSeat, which chooses the state again from the slot flags.
	/// </summary>
	void _CountDown()
	{
		if(_slot.timerToUnlockSlot.timeLeft > 0)
			_timerLockLeft.text = IxvoZo.Utils.formatTimeSeconds((float)_slot.timerToUnlockSlot.timeLeft);
		else
		{
			CancelInvoke("_CountDown");
			RefreshSeat();
		}
	}
	
	/// <summary>
	/// With no reserve drivers, a modal offers to change to the market screen. Otherwise
	/// OnOverlayOpen is raised and the overlay opens with a close callback that refreshes this seat
	/// and then raises OnOverlayClose.
	/// </summary>
	public void OnClick()
	{
		if (UserState.Instance.CurrentUser.Team.ReserveDrivers.Count > 0)
		{
			if (OnOverlayOpen != null)
				OnOverlayOpen();

            // Track day slots offer Stamina, Defense, Technique and Attack; other slots offer only
            // their first skill.
            if (_slot.GetType() == typeof(PrineFen.Academy.DriverTrainingSlotTrackDays))
            {
                MellaNo.ScreenManager.Instance.OpenOverlay(MellaNo.OverlayScreens.DriverAcademyOverlay, null, null, () =>
                    {
                        RefreshSeat();
                        if (OnOverlayClose != null)
                            OnOverlayClose();
                    }, new DriverAcademyOverlay.DriverAcademyOverlayData(new PrineFen.TeamMembers.SkillType[] { PrineFen.TeamMembers.SkillType.Stamina,
                                                                                                                                  PrineFen.TeamMembers.SkillType.Defense,
                                                                                                                                  PrineFen.TeamMembers.SkillType.Technique,
                                                                                                                                  PrineFen.TeamMembers.SkillType.Attack}, Slot), null);
            }
            else
            {
                MellaNo.ScreenManager.Instance.OpenOverlay(MellaNo.OverlayScreens.DriverAcademyOverlay, null, null, () =>
                    {
                        RefreshSeat();
                        if (OnOverlayClose != null)
                            OnOverlayClose();
                    }, new DriverAcademyOverlay.DriverAcademyOverlayData(new PrineFen.TeamMembers.SkillType[] { _slot.skills[0].skill }, Slot), null);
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
                },
                () =>
                {
                });
        }
	}

	public void OnSkip()
	{
		// Pays only if the user holds at least the price. The price is subtracted, the timer is
		// stopped and _skippedTurns is set before the refresh, so the bar animates to full.
		// Otherwise the hard currency modal can open the shop.
		if(UserState.Instance.CurrentUser.HardCurrency >= _slot.hardCurrencyToEndTraining)
		{
			UserState.Instance.AddHardCurrency(-1 * _slot.hardCurrencyToEndTraining);
			_slot.timerToTrainingMember.StopTimer();
			_skippedTurns = true;
			RefreshSeat();
		}
		else
			MellaNo.ScreenManager.Instance.OpenModal(MellaNo.ModalScreens.GenericMessageModal, new DRAVINOR.GenericModalMessage.GenericModalMessageVO(DRAVINOR.GenericModalMessage.GenericModalPrebuiltType.HC), () => { MellaNo.ScreenManager.Instance.OpenOverlay(MellaNo.OverlayScreens.Shop); }, null);
	}

	public void OnUpgrade()
	{
		// The rewards data takes _slot.member.Clone() before EndSlotTraining runs, and the seat
		// refreshes straight after. Closing the rewards overlay calls RefreshAnim on the academy
		// screen.
		MellaNo.ScreenManager.Instance.OpenOverlay(
			MellaNo.OverlayScreens.RewardsOverlay, null, null, 
			() => { _academyScreen.RefreshAnim(); }, 
			new RewardsOverlay.RewardOverlayData(PrineFen.RewardAndObjectiveType.Academy, _slot.member.Clone(), _slot));
		DradeVio.Academy.DriverAcademyController.Instance.EndSlotTraining(_slot);
		RefreshSeat();
	}
}
