/*
 * Runs the reward sequence after a race, an academy training or a season. _data, set through
 * SetObjectData, decides which builder runs. Each builder grants currency, skill points and
 * standings updates through the game controllers as it adds RewardElementVO entries, and
 * CreateRewardList then saves state, so rewards are applied before any is shown. EnterScreen
 * starts _DelayStart, which builds the list and shows the first entry. Each Next click hides the
 * current element and calls ShowNextElement again, guarded by _animPlaying until EnableButton
 * runs. After the last entry, EndSequence loads the dashboard for races and closes the overlay
 * otherwise.
 */
using UnityEngine;
using IxvoZo;
using System.Collections;
using UnityEngine.EventSystems;
using DRAVINOR.RewardsOverlay;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

/// <summary>
/// Constructors Rewards Overlay.
/// </summary>

public class RewardsOverlay : MellaNo.OverlayScreen
{
    #region Structs
    
    /// <summary>
    /// Payload handed to SetObjectData: the reward type plus, for academy rewards, the trained
    /// driver and the first skill of the training slot.
    /// </summary>
    public struct RewardOverlayData {
        public PrineFen.RewardAndObjectiveType rewardType;
        public PrineFen.TeamMembers.IDriver driver;
        public PrineFen.TeamMembers.SkillType slotSkill;
        public int slotPoints;
        
        public RewardOverlayData(PrineFen.RewardAndObjectiveType type, PrineFen.TeamMembers.IDriver d, PrineFen.Academy.IDriverTrainingSlot s) {
            this.rewardType = type;
            this.driver = d;
            
            // Only the slot's first skill is used; a null slot gives SkillType.None and 0 points.
            if (s != null) {
                this.slotSkill = s.skills[0].skill;
                this.slotPoints = s.skills[0].points;
            } else {
                this.slotSkill = PrineFen.TeamMembers.SkillType.None;
                this.slotPoints = 0;
            }
        }
    };
    
    #endregion

    #region Properties

    /// <summary>
    /// There is one RewardElement per reward type; ShowNextElement picks one by the entry's type
    /// and shows it.
    /// </summary>
    [SerializeField]
    private RewardElement softCurrencyReward;
    [SerializeField]
    private RewardElement hardCurrencyReward;
    [SerializeField]
    private RewardElement radioOrderReward;
    [SerializeField]
    private RewardElement driverReward;
    [SerializeField]
    private RewardElement reputationReward;
    [SerializeField]
    private Button nextButton;
    [SerializeField]
    private GameObject _flareLight;

    /// <summary>
    /// Index of the entry on screen. It starts at -1 because ShowNextElement increments before
    /// reading, so the first call shows entry 0.
    /// </summary>
    private int _elCount = -1;    
    private List<RewardElementVO> _rewardVOList;    
    private List<TeamRank> _cRank;
    private Animator _anim;
    private string _triggerPlay = "Normal";
    private RaceManagerialManager _managerial;
    private SponsorState _sponsorState;
    /// <summary>
    /// True from the start of ShowNextElement until EnableButton runs 0.1 s later; while it is set,
    /// further ShowNextElement calls return at once.
    /// </summary>
    private bool _animPlaying = false;
    /// <summary>
    /// The element shown last; NextRewardClick hides it before the next one appears.
    /// </summary>
    private RewardElement _selectedReward;
    private RewardOverlayData _data;
    #endregion

    #region Private Functions
    
    void Awake() {
        _anim = GetComponent<Animator>();
    }
    
    void Start() {
    }
    
    void Update() {
    }
    
    /// <summary>
    /// Resets the counter and locks the Next button before the sequence starts; EnableButton
    /// unlocks the button after the first entry.
    /// </summary>
    public override void EnterScreen() {
        screenType = MellaNo.OverlayScreens.RewardsOverlay;
        _sponsorState = InstantiatedSingleton<SponsorState>.Instance;
        nextButton.interactable = false;
        _elCount = -1;
        StartCoroutine(_DelayStart());
    }
    
    /// <summary>
    /// Waits for two end-of-frame points before building the list, then 0.2 s before hiding the
    /// flare light and showing the first entry.
    /// </summary>
    IEnumerator _DelayStart() {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();       
        CreateRewardList();
        yield return new WaitForSeconds(0.2f);      
        _flareLight.SetActive(false);
        ShowNextElement();
    }
    
    void ShowNextElement() {
        if (_animPlaying) {
            return;
        }
        
        _animPlaying = true;        
        nextButton.interactable = false;     
        ++_elCount;
        
        // After the last entry, EndSequence runs; _animPlaying stays true, so later calls return
        // at the guard.
        if (_elCount >= _rewardVOList.Count) {
            EndSequence();
            return;
        }
        
        RewardElementVO vo = _rewardVOList[_elCount];
        // Each type sets its animator trigger and element. Hard currency plays the special sound,
        // soft currency and radio orders play the standard one, and drivers and reputation play
        // none here. Unknown types only get the reputation trigger.
        switch (vo.type) {
		            case RewardType.HardCurrency:
				_triggerPlay = "AnimeHardCurrency";
				_selectedReward = hardCurrencyReward;
				AudioConfiguration.instance.rewardSpecialEndRace.Play();
                    break;
		            case RewardType.SoftCurrency:
				_triggerPlay = "AnimeSoftCurrency";
				AudioConfiguration.instance.rewardStandardEndRace.Play();
				_selectedReward = softCurrencyReward;
                    break;
		            case RewardType.RadioOrder:
				_triggerPlay = "AnimeRO";
				AudioConfiguration.instance.rewardStandardEndRace.Play();
				_selectedReward = radioOrderReward;
                    break;
		            case RewardType.Driver:
				_triggerPlay = "AnimeDriver";
				_selectedReward = driverReward;
                    break;
		            case RewardType.Reputation:
				_triggerPlay = "AnimeReputation";
				_selectedReward = reputationReward;
                    break;
            default:
                _triggerPlay = "AnimeReputation";
                break;
        }
        _anim.SetTrigger(_triggerPlay);
        
        // The lambda captures this entry's vo and is passed to Utils.CallWaitFrameCoroutine with a
        // count of 3, so Show runs through that helper rather than directly.
        if (_selectedReward != null) {
            Utils.CallWaitFrameCoroutine(()=> {
				_selectedReward.Show(vo);                
            }, 3, this);        
        } 
        // EnableButton clears _animPlaying and unlocks Next; until then a click cannot advance.
        Invoke("EnableButton", 0.1f);
    }
    
    /// <summary>
    /// Race and Academy have their own builders, and every other reward type is treated as season
    /// end. States are saved after the builder has granted everything.
    /// </summary>
    private void CreateRewardList() {
        if (_rewardType == PrineFen.RewardAndObjectiveType.Race) {
            CreateEndRaceRewardList();
        } 
        else if (_rewardType == PrineFen.RewardAndObjectiveType.Academy) {
            _CreateAcademyReward();
        }
        else {
            CreateEndSeasonRewardList();
        }
        
        InstantiatedSingleton<AppController>.Instance.SaveStates();
    }
    
    /// <summary>
    /// Academy rewards produce a single driver entry from the training data; this method grants
    /// nothing.
    /// </summary>
    private void _CreateAcademyReward() {
        _rewardVOList = new List<RewardElementVO>();
        string title = _data.driver.GetFullName();    
        _rewardVOList.Add(new RewardElementVO(RewardType.Driver, title, string.Empty, _rewardType, _data.driver, _data.slotSkill, _data.slotPoints));
    }
    
    /// <summary>
    /// Grants and lists end-of-race rewards in a fixed order: qualifying sponsor bonus, race
    /// sponsor bonus, constructor-position soft currency, podium hard currency with a possible
    /// radio order, a skill gain per player driver, and finally reputation.
    /// </summary>
    private void CreateEndRaceRewardList() {
        
        _cRank = SceneSingleton<RaceManagerialManager>.Instance.GetConstructorRank();                  
        List<ManagerialCar> rank = SceneSingleton<RaceManagerialManager>.Instance.GetPartialRank();              
        
        // Positions are 1-based in partial-rank order. Driver points are updated only while
        // HasRewardForCurrentTrack is false, and SetCurrentTrackReward is called at the end of
        // this method. The list and _managerial are assigned inside this loop, so the code below
        // expects rank to be non-empty.
        for (int i = 0; i < rank.Count; ++i) {
            
            _managerial = SceneSingleton<RaceManagerialManager>.Instance;
            _rewardVOList = new List<RewardElementVO>();
            rank[i].Position = i + 1;
            
            if (!InstantiatedSingleton<ChampionshipController>.Instance.HasRewardForCurrentTrack()) {
                InstantiatedSingleton<ChampionshipController>.Instance.UpdateDriverPointsPosition(rank[i].TeamRef, rank[i].Driver, rank[i].Position);
            }                    
        }
        
        // The fastest-lap and podium counters rise once per race if either player car qualifies,
        // not once per car.
        if (SceneSingleton<RaceManagerialManager>.Instance.BestRaceLapCar == SceneSingleton<RaceManagerialManager>.Instance.PlayerCar1 || SceneSingleton<RaceManagerialManager>.Instance.BestRaceLapCar == SceneSingleton<RaceManagerialManager>.Instance.PlayerCar2) {
            InstantiatedSingleton<DradeVio.Teams.TeamsController>.Instance.IncreaseFastestLaps(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team, InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Tier);
        }    
                 
                        
        if (SceneSingleton<RaceManagerialManager>.Instance.PlayerCar1.Position <= 3 || SceneSingleton<RaceManagerialManager>.Instance.PlayerCar2.Position <= 3) {
            InstantiatedSingleton<DradeVio.Teams.TeamsController>.Instance.IncreasePodiums(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team, InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Tier);      
        }
        
        InstantiatedSingleton<ChampionshipController>.Instance.IncreaseNumRaces(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team);
        
        // Each sponsor bonus is added to soft currency and logged as a cash movement at the moment
        // its entry is created.
        if (_sponsorState.IsMainSponsorSetted && _managerial.HasQualifyBonus) {
            
            string title = Translate.l("rewards.sponsor_objective_qualy");
            int bonus = InstantiatedSingleton<SponsorState>.Instance.mainSponsor.qualifyReward.scReward;            
            string points = "+" + Formatters.KiloFormat(bonus);
            
            InstantiatedSingleton<UserState>.Instance.AddSoftCurrency(bonus);
            InstantiatedSingleton<DradeVio.Finance.FinanceController>.Instance.AddCashMovement(CashMovementAction.SponsorIn(bonus));            
            _rewardVOList.Add(new RewardElementVO(RewardType.SoftCurrency, title, points, PrineFen.RewardAndObjectiveType.Qualy));  
        }
        
        if (_sponsorState.IsMainSponsorSetted) {
            
            // At most one race sponsor reward is paid, even when both cars meet the sponsor's
            // condition.
            if (_sponsorState.mainSponsor.CheckReward(InstantiatedSingleton<SponsorState>.Instance.mainSponsor.raceReward, _managerial.PlayerCar1.Position) || _sponsorState.mainSponsor.CheckReward(InstantiatedSingleton<SponsorState>.Instance.mainSponsor.raceReward, _managerial.PlayerCar2.Position)) {        
               string title = Translate.l("rewards.sponsor_objective_race");
               int bonus = InstantiatedSingleton<SponsorState>.Instance.mainSponsor.raceReward.scReward;               
               string points = "+" + Formatters.KiloFormat(bonus);
               
               InstantiatedSingleton<UserState>.Instance.AddSoftCurrency(bonus);
               InstantiatedSingleton<DradeVio.Finance.FinanceController>.Instance.AddCashMovement(CashMovementAction.SponsorIn(bonus));               
               _rewardVOList.Add(new RewardElementVO(RewardType.SoftCurrency, title, points, PrineFen.RewardAndObjectiveType.Race));
            }
        }
        
        // Finds the 0-based index of the player's team in the constructor rank; adding 1 gives the
        // position, so third place asks GetRaceSCReward for 3. A team that is not found gives -1,
        // which becomes position 0.
        int scRaceIndex = _cRank.FindIndex(t => { return t.team.Id == InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Id; });
        int scValue = InstantiatedSingleton<ChampionshipController>.Instance.GetRaceSCReward(scRaceIndex+1);
                
        // A zero or negative amount adds no entry.
        if (scValue > 0) {
            
            string title = Translate.l("rewards.race_position");
            string points = "+" + Formatters.KiloFormat(scValue);
            
            InstantiatedSingleton<UserState>.Instance.AddSoftCurrency(scValue);
            InstantiatedSingleton<DradeVio.Finance.FinanceController>.Instance.AddCashMovement(CashMovementAction.RewardsIn(scValue));            
            _rewardVOList.Add(new RewardElementVO(RewardType.SoftCurrency, title, points, PrineFen.RewardAndObjectiveType.Race));
        }
        
        // A podium finish pays hard currency for the better-placed car: positions 2 and 5 ask
        // GetRaceHCReward for 2. The title of the hard-currency entry is reused for the radio
        // order entry.
        if (_managerial.PlayerCar1.Position <= 3 || _managerial.PlayerCar2.Position <= 3) {
            
            string title = Translate.l("rewards.win_race");
            AudioConfiguration.instance.rewardSpecialEndRace.Play();            
            int hardns = InstantiatedSingleton<ChampionshipController>.Instance.GetRaceHCReward(Mathf.Min(_managerial.PlayerCar1.Position, _managerial.PlayerCar2.Position));
            string points = "+" + hardns;
            
            InstantiatedSingleton<UserState>.Instance.AddHardCurrency(hardns);            
            _rewardVOList.Add(new RewardElementVO(RewardType.HardCurrency, title, points, PrineFen.RewardAndObjectiveType.Race));
            
            // Range with integer bounds excludes the upper one, so this is 0 or 1. On average,
            // half of podium finishes also try to award a radio order, which is added only if the
            // controller returns one.
            int randomRO = UnityEngine.Random.Range(0, 2);
            if (randomRO > 0) {
               ARadioOrder ro = InstantiatedSingleton<RadioOrdersController>.Instance.GetRandomRadioOrderIdAtRaceEnd(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team);
               
               if (ro != null) {                        
                   _rewardVOList.Add(new RewardElementVO(RewardType.RadioOrder, title, "+1", ro));
               }
            }
        }  
        // The team's FirstDriver receives the skill points, while the entry's title and clone come
        // from PlayerCar1.Driver. A skill is picked at random from the driver's Skills, which must
        // not be empty. The clone is taken before ImproveDriverSkill runs.
        if (InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.FirstDriver != null) {
            
            string title = _managerial.PlayerCar1.Driver.GetFullName();
            PrineFen.TeamMembers.IDriver driver = InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.FirstDriver;
            PrineFen.TeamMembers.SkillType st = driver.Skills[UnityEngine.Random.Range(0, driver.Skills.Count)].Type;
            int points = InstantiatedSingleton<PrineFen.TeamMembers.TeamMemberToolbox>.Instance.GetPointsForRacing(driver, st);
                        
            _rewardVOList.Add(new RewardElementVO(RewardType.Driver, title, string.Empty, PrineFen.RewardAndObjectiveType.Race, _managerial.PlayerCar1.Driver.Clone(), st, points));
            InstantiatedSingleton<DradeVio.Teams.TeamsController>.Instance.ImproveDriverSkill(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team, driver, st, points);
        }   
        
        // Works the same way as for the first driver, using SecondDriver and PlayerCar2.
        if (InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.SecondDriver != null) {
            
            string title = _managerial.PlayerCar2.Driver.GetFullName();
            PrineFen.TeamMembers.IDriver driver = InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.SecondDriver;
            PrineFen.TeamMembers.SkillType st = driver.Skills[UnityEngine.Random.Range(0, driver.Skills.Count)].Type;
            int points = InstantiatedSingleton<PrineFen.TeamMembers.TeamMemberToolbox>.Instance.GetPointsForRacing(driver, st);
            
            _rewardVOList.Add(new RewardElementVO(RewardType.Driver, title, string.Empty, PrineFen.RewardAndObjectiveType.Race, _managerial.PlayerCar2.Driver.Clone(), st, points));            
            InstantiatedSingleton<DradeVio.Teams.TeamsController>.Instance.ImproveDriverSkill(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team, driver, st, points);
        }           
        
        // Reputation is always the last entry, with the constructor position out of the number of
        // ranked teams, for example 3 of 10.
        _rewardVOList.Add(new RewardElementVO(RewardType.Reputation, scRaceIndex+1, _cRank.Count, PrineFen.RewardAndObjectiveType.Race));        
        InstantiatedSingleton<ChampionshipController>.Instance.SetCurrentTrackReward();
    }
    
    /// <summary>
    /// Grants and lists season-end rewards in order: constructors sponsor bonus, drivers sponsor
    /// bonus, title reward, then reputation.
    /// </summary>
    private void CreateEndSeasonRewardList() {
        _rewardVOList = new List<RewardElementVO>();        
        
        int pos = 1;
        // Stays 99 when the player's team is not in the constructor rank; otherwise it holds the
        // 1-based position found by the walk below.
        int posConstructor = 99;
        List<TeamRank> champRank = InstantiatedSingleton<ChampionshipController>.Instance.GetRankConstructors();
        
        foreach (TeamRank t in champRank) {
            if (t.team.Id == InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Id) {
                posConstructor = pos;	
                break;
            }
            
            ++pos;
        }
        
        bool hasReward = false;        
        if (_sponsorState.IsConstructorSponsorSetted) {
            hasReward = _sponsorState.secondarySponsorConstructor.CheckReward(InstantiatedSingleton<SponsorState>.Instance.secondarySponsorConstructor.seasonReward, posConstructor);
        }
        
        if (hasReward) {
            
            string title = Translate.l("rewards.win_sponsor_constructors");
            int bonus = InstantiatedSingleton<SponsorState>.Instance.secondarySponsorConstructor.seasonReward.scReward;
            string points = "+" + Formatters.KiloFormat(bonus);
                            
            InstantiatedSingleton<UserState>.Instance.AddSoftCurrency(bonus);
            InstantiatedSingleton<DradeVio.Finance.FinanceController>.Instance.AddCashMovement(CashMovementAction.SponsorIn(bonus));                                  
            _rewardVOList.Add(new RewardElementVO(RewardType.SoftCurrency, title, points,  PrineFen.RewardAndObjectiveType.ConstructorsChampionship));  
        }
        
        List<DriverRank> driversRank = InstantiatedSingleton<ChampionshipController>.Instance.GetRankDrivers();
        pos = 1;        
        List<int> posDrivers = new List<int>();
        
        // Collects the 1-based positions of every driver from the player's team; the drivers
        // sponsor pays once if any of them meets its condition.
        foreach (DriverRank dr in driversRank) {
            if (dr.teamId == InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Id) {
                posDrivers.Add(pos);	
            }
            
            ++pos;
        }
        
        hasReward = false;
        if (_sponsorState.IsDriverSponsorSetted) {
            foreach (int i in posDrivers) {
                if (InstantiatedSingleton<SponsorState>.Instance.secondarySponsorPilot.CheckReward(InstantiatedSingleton<SponsorState>.Instance.secondarySponsorPilot.seasonReward, i)) {
                    hasReward = true;
                    break;
                }
            }            
        }
        
        if (hasReward) {
            
            string title = Translate.l("rewards.win_sponsor_drivers");
            int bonus = InstantiatedSingleton<SponsorState>.Instance.secondarySponsorPilot.seasonReward.scReward;
            string points = "+" + Formatters.KiloFormat(bonus);
            
            InstantiatedSingleton<UserState>.Instance.AddSoftCurrency(bonus);
            InstantiatedSingleton<DradeVio.Finance.FinanceController>.Instance.AddCashMovement(CashMovementAction.SponsorIn(bonus));            
            _rewardVOList.Add(new RewardElementVO(RewardType.SoftCurrency, title, points, PrineFen.RewardAndObjectiveType.DriversChampionship));  
        }
        
        // The title reward uses the constructor position and is logged as a rewards movement, not
        // a sponsor one.
        if (InstantiatedSingleton<ChampionshipController>.Instance.UserHasWinConstructor) {
            
            string title = Translate.l("rewards.win_title");            
            int bonus = InstantiatedSingleton<ChampionshipController>.Instance.GetChampionshipReward(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team, posConstructor);
            string points = "+" + Formatters.KiloFormat(bonus);
            
            InstantiatedSingleton<UserState>.Instance.AddSoftCurrency(bonus);
            InstantiatedSingleton<DradeVio.Finance.FinanceController>.Instance.AddCashMovement(CashMovementAction.RewardsIn(bonus));            
            _rewardVOList.Add(new RewardElementVO(RewardType.SoftCurrency, title, points, PrineFen.RewardAndObjectiveType.DriversChampionship));            
        }
        
        // Reputation is the last entry and uses posConstructor, which may be 99; the flag is set
        // after every season reward is granted.
        _rewardVOList.Add(new RewardElementVO(RewardType.Reputation, posConstructor, champRank.Count, PrineFen.RewardAndObjectiveType.DriversChampionship));        
        InstantiatedSingleton<ChampionshipController>.Instance.HasRewardOnCurrentChampionship = true;
    }
    
    public override void LeaveScreen() {
    }
    
    // Event button click
    public void NextRewardClick() {
        if (_selectedReward != null) {
            _selectedReward.Hide();
        }
        Invoke("ShowNextElement", 0.1f);
    }
    
    void EnableButton() {
        _animPlaying = false;
        nextButton.interactable = true;
    }
    
    /// <summary>
    /// Stops both reward sounds before leaving; race rewards go back to the dashboard, and other
    /// types just close the overlay.
    /// </summary>
    void EndSequence() {
        AudioConfiguration.instance.rewardSpecialEndRace.Stop();        
        AudioConfiguration.instance.rewardStandardEndRace.Stop();
        
        if (_rewardType == PrineFen.RewardAndObjectiveType.Race) {
            _ReturnToDashboard();
        } else {
            CloseOverlay();
        }
    }
    
    /// <summary>
    /// Clears both test driver slots with null and sets Dashboard.returningFromRace before loading
    /// the dashboard scene.
    /// </summary>
    void _ReturnToDashboard() {
        InstantiatedSingleton<DradeVio.Teams.TeamsController>.Instance.AddFirstTestDriver(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team, null);        
        InstantiatedSingleton<DradeVio.Teams.TeamsController>.Instance.AddSecondTestDriver(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team, null);
        Dashboard.returningFromRace = true;
        LoadingScreenManager.LoadScene(SceneIndexMap.Dashboard);
    }
    
    PrineFen.RewardAndObjectiveType _rewardType {
        get { return _data.rewardType; }
    }
    
    #endregion    

    #region Overrides
    
    /// <summary>
    /// Null means race rewards with no driver or slot. Any other object must be a boxed
    /// RewardOverlayData; unboxing any other type throws InvalidCastException.
    /// </summary>
    public override void SetObjectData(object data) {
        if (data == null) {
            _data = new RewardOverlayData(PrineFen.RewardAndObjectiveType.Race, null, null);
            return;
        }
        _data = (RewardOverlayData)data;
    }
    
    #endregion
}
