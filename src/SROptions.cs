/*
 * Holds one shared set of editable values and parameterless actions that push those values into
 * the running game for testing. Properties only store inputs. Each action reads the stored fields
 * and applies them to the current user's team, championship, markets or currencies through static
 * Instance members such as UserState and TeamsController. A value therefore takes effect only when
 * its matching action runs after it was set. Category and Sort attributes group and order the
 * members, and the nested attribute classes carry range, step, order and display-name metadata.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DradeVio.Finance;
using DradeVio.TeamMembersMarket;
using DradeVio.Teams;
using PrineFen.TeamMembers;
using PrineFen.TeamMembersMarket;
using PrineFen.Teams;
using MellaNo;
using IxvoZo;
using Persistance;
using UnityEngine;

public class SROptions
{
    /// <summary>
    /// Created once when the type initializes and returned by Current; the public constructor can
    /// still make other instances, and their fields are separate from this one.
    /// </summary>
    private static readonly SROptions _current = new SROptions();

    public SROptions() { }

    /// <summary>
    /// Raised only through OnPropertyChanged, with this instance as sender and the property name as
    /// a plain string.
    /// </summary>
    public event SROptionsPropertyChanged PropertyChanged;

    public static SROptions Current
    {
        get { return _current; }
    }

    #region public methods

    /// <summary>
    /// The null check is needed because invoking an event with no handlers would throw. None of the
    /// setters below call this method, so listeners hear about a change only when a caller invokes
    /// it explicitly.
    /// </summary>
    public void OnPropertyChanged(string propertyName)
    {
        if (PropertyChanged != null)
        {
            PropertyChanged(this, propertyName);
        }
    }

    #endregion public methods

    #region variables

    DriverAcademy _academyScreen;
    /// <summary>
    /// Points handed to a driver by AddRankPoints; starts at 10.
    /// </summary>
    int _cPoints = 10;
    /// <summary>
    /// Championship ID string read by both SetLastEssential and _SetChampionship; the text is
    /// passed on unchanged.
    /// </summary>
    string _lasteesentialWin = "t01_c01";
    private PrineFen.TeamMembers.EngineerRole _engRole;
    private PrineFen.TeamMembers.SkillRange _skillRange;
    /// <summary>
    /// Tier used by every History action; until set it holds the enum's default value.
    /// </summary>
    private PrineFen.Teams.ChampionshipLevel _htier;
    PrineFen.Teams.ChampionshipLevel _levelSubscribe = PrineFen.Teams.ChampionshipLevel.Tier1;
    /// <summary>
    /// AddEngineer resets this to Power if it holds any type other than Power, Efficiency or
    /// Chassis.
    /// </summary>
    PrineFen.TeamMembers.SkillType _skillType = PrineFen.TeamMembers.SkillType.Power;
    int _softCurrency = 1000;
    int _hardCurrency = 10;
    string _trackTest;
    int _reputationPoints = 10;
    /// <summary>
    /// Tier applied by UpdateTier, separate from _levelSubscribe, which SubscribeTeamToLevel uses.
    /// </summary>
    PrineFen.Teams.ChampionshipLevel _tier;

    #endregion variables

    #region private methods

    /// <summary>
    /// Caches the first DriverAcademy found in the scene. If none exists, the field stays null and
    /// the scene is searched again on every read.
    /// </summary>
    DriverAcademy AcademyScreen
    {
        get
        {
            if (_academyScreen == null)
            {
                _academyScreen = (DriverAcademy) GameObject.FindObjectOfType(typeof(DriverAcademy));
            }

            return _academyScreen;
        }
    }

    #endregion private methods

    #region public attributes

    #region championship

    [Category("Championship")]
    public int RankPoints
    {
        get { return _cPoints; }
        set
        {
            _cPoints = value;
        }
    }

    /// <summary>
    /// Awards _cPoints to the first driver, or to the second only when the first slot is empty.
    /// When both slots are null, no points are given and nothing is reported.
    /// </summary>
    [Category("Championship")]
    public void AddRankPoints()
    {
        if (UserState.Instance.CurrentUser.Team.FirstDriver != null)
            ChampionshipController.Instance.AddPointsToDriver(UserState.Instance.CurrentUser.Team, UserState.Instance.CurrentUser.Team.FirstDriver, _cPoints, 1);
        else if (UserState.Instance.CurrentUser.Team.SecondDriver != null)
            ChampionshipController.Instance.AddPointsToDriver(UserState.Instance.CurrentUser.Team, UserState.Instance.CurrentUser.Team.SecondDriver, _cPoints, 1);
    }
    [Category("Championship")]
    public string LastEssentialWin
    {
        get { return _lasteesentialWin; }
        set
        {
            _lasteesentialWin = value;
        }
    }

    /// <summary>
    /// Applies the current LastEssentialWin text to the user and persists it with SaveAll rather
    /// than Save.
    /// </summary>
    [Category("Championship")]
    public void SetLastEssential()
    {
        UserState.Instance.CurrentUser.setLastEssentialChamp(LastEssentialWin);
        UserState.Instance.SaveAll();
    }


    [Category("Championship")]
    public ChampionshipLevel LevelSubscribe
    {
        get { return _levelSubscribe; }
        set
        {
            _levelSubscribe = value;
        }
    }

    /// <summary>
    /// The order matters: _SetChampionship writes to CurrentUser.Team, so the generated team must
    /// be installed first. The screen change comes last so the selection screen sees the new team
    /// and tier.
    /// </summary>
    [Category("Championship")]
    public void SubscribeTeamToLevel()
    {
        _GenUserTeam();
        _SetChampionship();
        ScreenManager.Instance.ChangeScreen(GameScreens.ChampionshipSelection, false, null, true);
    }

    /// <summary>
    /// Builds a fresh Tier1 rookie team from three random driver bases. It marks every driver as
    /// owned by the user and records one salary outflow per driver, then installs, registers and
    /// saves the team as the user's.
    /// </summary>
    void _GenUserTeam()
    {
        ITeam t;
        DriverDataItem di1 = DriversDataConfigurator.Instance.GetRandomDriverBase(ChampionshipLevel.Tier1, 1, 1);
        DriverDataItem di2 = DriversDataConfigurator.Instance.GetRandomDriverBase(ChampionshipLevel.Tier1, 1, 1);
        DriverDataItem di3 = DriversDataConfigurator.Instance.GetRandomDriverBase(ChampionshipLevel.Tier1, 1, 1);
        t = TeamToolbox.Instance.GenerateTeam(di1, di2, di3, ExperienceType.Rookie, ExperienceType.Rookie, ExperienceType.Rookie, 1, string.Empty, null, false, ChampionshipLevel.Tier1);
        // This color is overwritten further down by "L1", so the final livery code is always "L1".
        t.LiveryColorCode = AppConfiguration.instance.liveryColors[0].code;
        // Copying Salary into CurrentSalary before the SalaryOut calls makes each cash movement
        // use the amount just assigned.
        t.FirstDriver.CurrentSalary = t.FirstDriver.Salary;
        t.SecondDriver.CurrentSalary = t.SecondDriver.Salary;
        t.FirstDriver.ContractStatus = ContractStatus.OwnedByUser;
        t.SecondDriver.ContractStatus = ContractStatus.OwnedByUser;
        FinanceController.Instance.AddCashMovement(CashMovementAction.SalaryOut(t.FirstDriver.CurrentSalary));
        FinanceController.Instance.AddCashMovement(CashMovementAction.SalaryOut(t.SecondDriver.CurrentSalary));
        // Reserve drivers get the same salary, ownership and outflow treatment. An empty reserve
        // list adds no movements.
        for (int i = 0; i < t.ReserveDrivers.Count; i++)
        {
            t.ReserveDrivers[i].CurrentSalary = t.ReserveDrivers[i].Salary;
            t.ReserveDrivers[i].ContractStatus = ContractStatus.OwnedByUser;
            FinanceController.Instance.AddCashMovement(CashMovementAction.SalaryOut(t.ReserveDrivers[i].CurrentSalary));
        }

        t.Name = "Generated Team";
        t.Logo = "icon-team-1";
        t.LiveryColorCode = "L1";

        // The team must be set on the user first, because the next two calls reach it through
        // CurrentUser.Team.
        UserState.Instance.CurrentUser.SetTeam(t);
        TeamsController.Instance.AddTurnableElement(UserState.Instance.CurrentUser.Team);
        TeamsController.Instance.SaveUserTeam();
    }

    /// <summary>
    /// Writes the tier straight onto the team and sets the championship ID from the stored field,
    /// whether or not SetLastEssential was run.
    /// </summary>
    void _SetChampionship()
    {
        UserState.Instance.CurrentUser.Team.Tier = _levelSubscribe;
        ChampionshipController.Instance.championShipID = _lasteesentialWin;
    }

    #endregion championship

    #region drivers hall

    [Category("Drivers Market")]
    [Sort(10)]
    public void TurnPassed()
    {
        // Each MarketPanel read searches the scene again. This check stops the action with a log
        // message when no Market object is loaded.
        if (MarketPanel == null)
        {
            Debug.Log("No market panel found in scene");
            return;
        }
        DriversMarketController.Instance.TurnPassed(DriversMarketController.Instance.SelectedMarket);
        MarketPanel.Refresh();
    }

    [Category("Drivers Market")]
    [Sort(70)]
    public void EvaluateOffer()
    {
        if (MarketPanel == null)
        {
            Debug.Log("No market panel found in scene");
            return;
        }
        // The offer concerns whichever driver the panel currently has selected, in the
        // controller's selected market.
        DriversMarketController.Instance.EvaluateOffer(DriversMarketController.Instance.SelectedMarket, MarketPanel.SelectedDriver, UserState.Instance.CurrentUser.Team);
        MarketPanel.Refresh();
    }

    [Category("Drivers Market")]
    [Sort(80)]
    public void ContersignContract()
    {
        if (MarketPanel == null)
        {
            Debug.Log("No market panel found in scene");
            return;
        }
        // After countersigning, Refresh redraws the panel so it shows the new market state.
        DriversMarketController.Instance.CountersignContract(DriversMarketController.Instance.SelectedMarket, MarketPanel.SelectedDriver, UserState.Instance.CurrentUser.Team);
        MarketPanel.Refresh();
    }

    /// <summary>
    /// Unlike AcademyScreen, nothing is cached here, so each access performs a fresh scene search.
    /// </summary>
    Market MarketPanel
    {
        get { return GameObject.FindObjectOfType<Market>(); }
    }

    #endregion drivers hall

    #region garage

    [Category("Garage")]
    public PrineFen.TeamMembers.EngineerRole EngineerRole
    {
        get
        {
            return _engRole;
        }
        set { _engRole = value; }
    }

    [Category("Garage")]
    public PrineFen.TeamMembers.SkillRange SkillRange
    {
        get { return _skillRange; }
        set { _skillRange = value; }
    }

    [Category("Garage")]
    public PrineFen.TeamMembers.SkillType SkillType
    {
        get { return _skillType; }
        set { _skillType = value; }
    }

    /// <summary>
    /// Sets the team's engineer and saves.
    /// </summary>
    [Category("Garage")]
    public void AddEngineer()
    {
        // Only Power, Efficiency and Chassis pass. For example, if Attack is chosen, _skillType
        // becomes Power and stays Power in the field for later calls.
        if (_skillType != PrineFen.TeamMembers.SkillType.Power && _skillType != PrineFen.TeamMembers.SkillType.Efficiency && _skillType != PrineFen.TeamMembers.SkillType.Chassis)
            _skillType = PrineFen.TeamMembers.SkillType.Power;
        TeamMemberToolbox t = TeamMemberToolbox.Instance;
        PrineFen.TeamMembers.IEngineer e = t.GenerateEngineer(_engRole, _skillRange, _skillType);
        // Any engineer already on the team is replaced, not added alongside.
        UserState.Instance.CurrentUser.Team.Engineer = e;
        UserState.Instance.Save();
        Debug.Log("Engineer Added");
    }

    [Category("Garage")]
    public void DeleteEngineer()
    {
        UserState.Instance.CurrentUser.Team.Engineer = null;
        UserState.Instance.Save();
        Debug.Log("Engineer removed");
    }

    [Sort(10)]
    [Category("Garage")]
    public void GenerateEngineersMarket()
    {
        // The generated market becomes the controller's selected market and the stored market
        // state, then it is saved so it persists.
        PrineFen.TeamMembersMarket.EngineersMarket m = TeamMembersMarketToolbox.Instance.GenerateEngineersMarket(2, 1);
        EngineersMarketController.Instance.SelectedMarket = m;
        MarketState.Instance.EngineersMarket = m;
        MarketState.Instance.Save();
    }

    MarketEngineers MarketEngineersPanel
    {
        get { return GameObject.FindObjectOfType<MarketEngineers>(); }
    }

    #endregion garage

    #region History Actions
    [Category("History")]
    [Sort(10)]
    public ChampionshipLevel HistoryTier
    {
        get
        {
            return _htier;
        }
        set { _htier = value; }
    }

    /// <summary>
    /// Each History action increments one counter for the current team at _htier. None of them call
    /// a save here.
    /// </summary>
    [Category("History")]
    [Sort(20)]
    public void AddPodium()
    {
        TeamsController teamC = TeamsController.Instance;
        ITeam t = UserState.Instance.CurrentUser.Team;
        teamC.IncreasePodiums(t, _htier);
    }
    [Category("History")]
    [Sort(30)]
    public void AddTrophy()
    {
        TeamsController teamC = TeamsController.Instance;
        ITeam t = UserState.Instance.CurrentUser.Team;
        teamC.IncreaseTrophies(t, _htier);
    }
    [Category("History")]
    [Sort(40)]
    public void AddPolePosition()
    {
        TeamsController teamC = TeamsController.Instance;
        ITeam t = UserState.Instance.CurrentUser.Team;
        teamC.IncreasePolePositions(t, _htier);
    }
    [Category("History")]
    [Sort(50)]
    public void AddFastestLap()
    {
        TeamsController teamC = TeamsController.Instance;
        ITeam t = UserState.Instance.CurrentUser.Team;
        teamC.IncreaseFastestLaps(t, _htier);
    }
    #endregion
    #region main

    /// <summary>
    /// Read-only views of Unity's storage paths, for inspection.
    /// </summary>
    [Category("Main")]
    public string PersistentDataPath
    {
        get
        {
            return Application.persistentDataPath;
        }
    }

    [Category("Main")]
    public string DataPath
    {
        get
        {
            return Application.dataPath;
        }
    }

    [Category("Main")]
    public int SoftCurrency
    {
        get { return _softCurrency; }
        set
        {
            _softCurrency = value;
        }
    }

    [Category("Main")]
    public int HardCurrency
    {
        get { return _hardCurrency; }
        set
        {
            _hardCurrency = value;
        }
    }

    /// <summary>
    /// Logs the team's soft currency before and after the add, so the change shows in the log; hard
    /// currency, by contrast, is read from the user, not the team.
    /// </summary>
    [Category("Main")]
    public void AddSoftCurrency()
    {
        Debug.Log("Actual Soft Currency: " + UserState.Instance.CurrentUser.Team.SoftCurrency);
        UserState.Instance.AddSoftCurrency(_softCurrency);
        UserState.Instance.Save();
        Debug.Log("New Soft Currency: " + UserState.Instance.CurrentUser.Team.SoftCurrency);
    }

    [Category("Main")]
    public void AddHardCurrency()
    {
        Debug.Log("Actual Hard Currency: " + UserState.Instance.CurrentUser.HardCurrency);
        UserState.Instance.AddHardCurrency(_hardCurrency);
        UserState.Instance.Save();
        Debug.Log("New Hard Currency: " + UserState.Instance.CurrentUser.HardCurrency);
    }

    /// <summary>
    /// Removes every PlayerPrefs key and value, not just those this class touches.
    /// </summary>
    [Category("Main")]
    public void ClearPleyerPref()
    {
        PlayerPrefs.DeleteAll();
    }

    [Category("RACE")]
    public string TestTrack
    {
        get
        {
            return _trackTest;
        }
        set { _trackTest = value; }
    }

    #endregion main

    #region team
    /// <summary>
    /// Empties the first driver slot and saves; after this, AddRankPoints falls through to the
    /// second driver.
    /// </summary>
    [Category("Team")]
    [Sort(10)]
    public void DeleteFirstDriver()
    {
        TeamMemberToolbox t = TeamMemberToolbox.Instance;
        UserState.Instance.CurrentUser.Team.FirstDriver = null;
        UserState.Instance.Save();
        Debug.Log("First Driver removed");
    }

    [Category("Team")]
    [Sort(20)]
    public void DeleteSecondDriver()
    {
        TeamMemberToolbox t = TeamMemberToolbox.Instance;
        UserState.Instance.CurrentUser.Team.SecondDriver = null;
        UserState.Instance.Save();
        Debug.Log("Second Driver removed");
    }

    /// <summary>
    /// The -50 to 50 range is metadata only; the setter stores any value, so values outside it
    /// reach AddReputationPoints unchanged.
    /// </summary>
    [Category("Team")]
    [Sort(30)]
    [NumberRange(-50, 50)]
    public int NumReputationPoints
    {
        get { return _reputationPoints; }
        set
        {
            _reputationPoints = value;
        }
    }

    /// <summary>
    /// Passes the stored amount as-is, so a negative setting removes reputation.
    /// </summary>
    [Category("Team")]
    [Sort(40)]
    public void AddReputationPoints()
    {
        TeamsController teamC = TeamsController.Instance;
        ITeam t = UserState.Instance.CurrentUser.Team;
        teamC.AddReputationPoints(t, _reputationPoints);
    }

    [Category("Team")]
    [Sort(50)]
    public ChampionshipLevel Tier
    {
        get { return _tier; }
        set { _tier = value; }
    }

    /// <summary>
    /// Changes the tier through the controller, unlike _SetChampionship, which assigns Team.Tier
    /// directly.
    /// </summary>
    [Sort(60)]
    [Category("Team")]
    public void UpdateTier()
    {
        TeamsController teamC = TeamsController.Instance;
        ITeam t = UserState.Instance.CurrentUser.Team;
        teamC.SetTier(t, _tier);
        Debug.Log("Tier set to: " + _tier);
    }

    /// <summary>
    /// Raises the first driver's Attack skill by a fixed 2 through the controller.
    /// </summary>
    [Sort(70)]
    [Category("Team")]
    public void Add2AttackPointsToFirstFriver()
    {
        TeamsController teamC = TeamsController.Instance;
        ITeam t = UserState.Instance.CurrentUser.Team;
        teamC.ImproveDriverSkill(t, t.FirstDriver, PrineFen.TeamMembers.SkillType.Attack, 2);
    }

    #endregion team

    #endregion public attributes

    #region Nested Types

    /// <summary>
    /// Range metadata for numeric properties, stored as doubles in the order min then max.
    /// </summary>
    [System.AttributeUsage(
           System.AttributeTargets.Property)
    ]
    public sealed class NumberRangeAttribute : System.Attribute
    {
        public readonly double Max;
        public readonly double Min;

        public NumberRangeAttribute(double min, double max)
        {
            this.Min = min;
            this.Max = max;
        }
    }

    /// <summary>
    /// Step size metadata, allowed on properties only.
    /// </summary>
    [System.AttributeUsage(
        System.AttributeTargets.Property)
    ]
    public sealed class IncrementAttribute : System.Attribute
    {
        public readonly double Increment;

        public IncrementAttribute(double increment)
        {
            this.Increment = increment;
        }
    }

    /// <summary>
    /// Ordering metadata for both properties and actions; the priority is stored exactly as given,
    /// and members here use values such as 10 to 80.
    /// </summary>
    [System.AttributeUsage(
           System.AttributeTargets.Property |
           System.AttributeTargets.Method)
    ]
    public sealed class SortAttribute : System.Attribute
    {
        public readonly int SortPriority;

        public SortAttribute(int priority)
        {
            this.SortPriority = priority;
        }
    }

    /// <summary>
    /// Because it is nested, inside SROptions this type takes precedence over
    /// System.ComponentModel.DisplayNameAttribute for the name DisplayName.
    /// </summary>
    [System.AttributeUsage(
           System.AttributeTargets.Property |
           System.AttributeTargets.Method)
    ]
    public sealed class DisplayNameAttribute : System.Attribute
    {
        public readonly string Name;

        public DisplayNameAttribute(string name)
        {
            this.Name = name;
        }
    }

    #endregion Nested Types
}
