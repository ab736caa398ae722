/*
 * Boots the app and owns the lifetime of the game's state singletons. Awake keeps this object
 * across scene loads and starts _LoadAppAsync, which reads configuration text assets and hands
 * them to their configurators. It then instantiates any missing manager prefabs under this object,
 * loads persisted state, initialises the turn-driven controllers and finally raises OnLoaded.
 * SaveStates saves synchronously on pause and quit, SaveStateAsync spreads the same saves over
 * frames, and _ResetState clears every controller one frame at a time. LoadStates must run before
 * InitTurnableControllers, because the latter reads the loaded user's team.
 */
using DradeVio;
using System.Collections;
using UnityEngine;
using Persistance;
using IxvoZo;
using PrineFen.Teams;
using PrineFen.Garage;
using PrineFen.TeamMembers;
using PrineFen.TeamMembersMarket;
using PrineFen.Shop;
using DradeVio.Finance;
using DradeVio.Teams;
using IxvoZo.Share;
using DradeVio.Academy;
using PrineFen.Notifications;
using DradeVio.TeamMembersMarket;

public class AppController : InstantiatedSingleton<AppController>
{
    /// <summary>
    /// Shortcut to AppConfiguration.instance, so the first read triggers its lazy load and Init.
    /// </summary>
    public AppConfiguration configuration
    {
        get { return AppConfiguration.instance; }
    }

    /// <summary>
    /// _isSavingAsync is true while a save started by StartSaveStateAsync is running. _statesLoaded
    /// becomes true once LoadStates has finished during startup.
    /// </summary>
    private bool _isSavingAsync = false;
    private bool _statesLoaded = false;

    protected override void Awake()
    {

        // Awake keeps this object across scene loads and starts _LoadAppAsync only when
        // IsInstanced() returns false.
        if (!IsInstanced())
        {
            DontDestroyOnLoad(this);
            // Number of Game Frames per second. This should be a multiple of the screen's refresh rate (in Hz).
            Application.targetFrameRate = 30;

            StartCoroutine(_LoadAppAsync());
        }
    }

    /// <summary>
    /// Raised once, at the end of _LoadAppAsync, after states are loaded and the controllers are
    /// initialised. Subscribers must register before that point to receive it.
    /// </summary>
    public static event System.Action OnLoaded;

    /// <summary>
    /// Reads UserState's current user, so it has to run after LoadStates. The user's team is
    /// registered as a turnable element only when one exists.
    /// </summary>
    private void InitTurnableControllers()
	{
        SponsorController.Instance.Init();
		DriverAcademyController.Instance.InitTurnable ();
		DriversMarketController.Instance.InitializeTurnable ();
        DriversMarketController.Instance.AddTurnableElement(DriversMarketController.Instance.SelectedMarket);

		EngineersMarketController.Instance.InitializeTurnable ();

		TeamsController.Instance.InitializeTurnable ();
		if (UserState.Instance.CurrentUser.Team != null)
			TeamsController.Instance.AddTurnableElement (UserState.Instance.CurrentUser.Team);

	}

	/// <summary>
	/// UserState loads first because the market to load is chosen from the current user's team.
	/// MarketState gets the team's ChampionshipId and is loaded only when both the team and that id
	/// are non-null.
	/// </summary>
	public void LoadStates()
	{
		UserState.Instance.LoadAll ();
		Persistance.SerializeExtension.Load(SponsorState.Instance);
		Persistance.SerializeExtension.Load(DriverAcademyController.Instance);
		FinanceController.Instance.Load();

            if (UserState.Instance.CurrentUser.Team != null && UserState.Instance.CurrentUser.Team.ChampionshipId != null)
            {
                MarketState.Instance.MarketId = UserState.Instance.CurrentUser.Team.ChampionshipId;
                Persistance.SerializeExtension.Load(MarketState.Instance);
            }
	}

	/// <summary>
	/// Each save is skipped when that singleton's IsInstanced() is false, so this can be called
	/// during early startup or shutdown. The order matches SaveStateAsync.
	/// </summary>
	public void SaveStates()
	{
		if (UserState.IsInstanced())
			UserState.Instance.SaveAll ();
		
		if (ChampionshipController.IsInstanced())
			ChampionshipController.Instance.Save ();

        if (FinanceController.IsInstanced())
            FinanceController.Instance.Save();

        if (SponsorState.IsInstanced())
            SponsorState.Instance.Save();

        if (MarketState.IsInstanced())
            MarketState.Instance.Save();

        if (DriverAcademyController.IsInstanced())
            DriverAcademyController.Instance.Save();
	}

    /// <summary>
    /// Runs the same saves as SaveStates, one per frame after the end of the frame, so the work is
    /// spread out instead of stalling a single frame. onComplete runs only after the last save.
    /// </summary>
    public IEnumerator SaveStateAsync(System.Action onComplete = null)
    {
        yield return new WaitForEndOfFrame();
        if (UserState.IsInstanced())
        {
            UserState.Instance.SaveAll();
            yield return new WaitForEndOfFrame();
        }

        if (ChampionshipController.IsInstanced())
        {
            ChampionshipController.Instance.Save();
            yield return new WaitForEndOfFrame();
        }

        if (FinanceController.IsInstanced())
        {
            FinanceController.Instance.Save();
            yield return new WaitForEndOfFrame();
        }

        if (SponsorState.IsInstanced())
        {
            SponsorState.Instance.Save();
            yield return new WaitForEndOfFrame();
        }

        if (MarketState.IsInstanced())
        {
            MarketState.Instance.Save();
            yield return new WaitForEndOfFrame();
        }

        if (DriverAcademyController.IsInstanced())
        {
            DriverAcademyController.Instance.Save();
            yield return new WaitForEndOfFrame();
        }

        if (onComplete != null)
            onComplete();
    }

    public void ResetStates(System.Action onComplete)
    {
        StartCoroutine(_ResetState(onComplete));
    }

    /// <summary>
    /// Clears the controllers in a fixed order, one per frame, starting with TurnController. Unlike
    /// the save methods, it calls Instance directly without IsInstanced checks. onComplete runs one
    /// frame after the last clear.
    /// </summary>
    private IEnumerator _ResetState(System.Action onComplete)
    {
        yield return new WaitForEndOfFrame();
        TurnController.Instance.Clear();

        yield return new WaitForEndOfFrame();
        UserState.Instance.Clear(false);

        yield return new WaitForEndOfFrame();
        ChampionshipController.Instance.Clear(true);

        yield return new WaitForEndOfFrame();
        FinanceController.Instance.Clear(true);

        yield return new WaitForEndOfFrame();
        SponsorState.Instance.Clear(true);

        yield return new WaitForEndOfFrame();
        MarketState.Instance.Clear(true);

        yield return new WaitForEndOfFrame();
        DriversMarketController.Instance.Clear();

        yield return new WaitForEndOfFrame();
        DriverAcademyController.Instance.Clear(true);

        yield return new WaitForEndOfFrame();
        TeamsController.Instance.Clear();

        yield return new WaitForEndOfFrame();
        EngineersMarketController.Instance.Clear();

        yield return new WaitForEndOfFrame();
        NotificationsCenter.Instance.Clear(true);

        yield return new WaitForEndOfFrame();
        RadioOrdersController.Instance.Clear();

        yield return new WaitForEndOfFrame();

        if (onComplete != null)
            onComplete();
    }


    /// <summary>
    /// Waits for MarketState's sprite preload to finish, then requests each academy splash sprite
    /// by key, one per frame. The returned sprites are not kept; the calls are made for their
    /// effect on SpritesCache.
    /// </summary>
    public IEnumerator LoadNeededSpritesToCache()
    {
        yield return MarketState.Instance.PreloadSpritesOnCacheAsync();

        SpritesCache.Instance.GetItemWithKey("Sprites/Academy/academy-allskills-splash");
        yield return new WaitForEndOfFrame();
        SpritesCache.Instance.GetItemWithKey("Sprites/Academy/academy-attack-splash");
        yield return new WaitForEndOfFrame();
        SpritesCache.Instance.GetItemWithKey("Sprites/Academy/academy-defense-splash");
        yield return new WaitForEndOfFrame();
        SpritesCache.Instance.GetItemWithKey("Sprites/Academy/academy-stamina-splash");
        yield return new WaitForEndOfFrame();
        SpritesCache.Instance.GetItemWithKey("Sprites/Academy/academy-technique-splash");

        yield return null;
    }

    /// <summary>
    /// Each configuration asset must exist under a Resources folder. Otherwise Resources.Load
    /// returns null and the .text access throws, which ends the coroutine before OnLoaded is
    /// raised. The assets are loaded one per frame and then passed to their configurators in the
    /// order below.
    /// </summary>
    private IEnumerator _LoadAppAsync()
    {
        TextAsset dataRO = Resources.Load("Configuration/RadioOrders") as TextAsset;
        RadioOrdersController.Instance.InitData(dataRO.text);

        yield return new WaitForEndOfFrame();
        TextAsset dataTT = Resources.Load("Configuration/TutorialMessage") as TextAsset;
        TooltipController.Instance.InitData(dataTT.text);

        yield return new WaitForEndOfFrame();
        TextAsset dataTeamMember = Resources.Load("Configuration/TeamMemberDataConf") as TextAsset;
        yield return new WaitForEndOfFrame();
        TextAsset dataTeam = Resources.Load("Configuration/TeamDataConf") as TextAsset;
        yield return new WaitForEndOfFrame();

        TextAsset dataGarage = Resources.Load("Configuration/GarageDataConf") as TextAsset;
        yield return new WaitForEndOfFrame();

        TextAsset dataGarageConf = Resources.Load("Configuration/AoDData") as TextAsset;
        yield return new WaitForEndOfFrame();

        TextAsset dataDriversConf = Resources.Load("Configuration/DriversData") as TextAsset;
        yield return new WaitForEndOfFrame();

        TextAsset trackDayConf = Resources.Load("Configuration/TrackDayData") as TextAsset;
        yield return new WaitForEndOfFrame();

        TextAsset engDataConf = Resources.Load("Configuration/EngineersData") as TextAsset;
        yield return new WaitForEndOfFrame();

        TextAsset behaviorDataConf = Resources.Load("Configuration/DriverBehaviors") as TextAsset;
        yield return new WaitForEndOfFrame();

        GarageToolbox.Instance.InitData(dataGarage.text);

        TeamMemberToolbox.Instance.InitData(dataTeamMember.text);

        TeamToolbox.Instance.InitData(dataTeam.text);

        yield return new WaitForEndOfFrame();
        TeamMembersMarketToolbox.Instance.InitData();

        GarageDataConfigurator.Instance.InitData(dataGarageConf.text);
        DriversDataConfigurator.Instance.InitData(dataDriversConf.text);

        yield return new WaitForEndOfFrame();
        AcademyConfigurator.Instance.InitData(trackDayConf.text);

        EngineersDataConfigurator.Instance.InitData(engDataConf.text);

        TiersDataConfigurator.Instance.InitData();

        yield return new WaitForEndOfFrame();
        ShareManager.Instance.InitData();

        CarsChampionshipConfigurations.Instance.Init();

        yield return new WaitForEndOfFrame();
        DriverBehaviorConfigurator.Instance.InitData(behaviorDataConf.text);


        yield return new WaitForEndOfFrame();
        // Parents the persistence manager under this object, so it is kept across scene loads
        // together with the other managers.
        PersistanceObjectManager.Instance.transform.SetParent(this.transform);
        PersistanceObjectManager.Instance.name = "PersistanceManager";

        yield return new WaitForEndOfFrame();
        // Each manager prefab is instantiated only when FindObjectOfType finds none in the scene.
        // It is then renamed and parented under this object, which Awake passed to
        // DontDestroyOnLoad, so it persists with it. The same pattern repeats for every manager
        // below.
        if (FindObjectOfType<UserState>() == null)
        {
            UserState userState = Resources.Load<UserState>("Prefabs/UserState");
            userState = (UserState)UserState.Instantiate(userState, Vector3.zero, Quaternion.identity);
            userState.name = "UserState";
            userState.transform.SetParent(this.transform);
            yield return new WaitForEndOfFrame();
        }


        if (FindObjectOfType<AudioManager>() == null)
        {
            AudioManager audioManager = Resources.Load<AudioManager>("Prefabs/AudioManager");
            audioManager = (AudioManager)AudioManager.Instantiate(audioManager, Vector3.zero, Quaternion.identity);
            audioManager.name = "AudioManager";
            audioManager.transform.SetParent(this.transform);
            yield return new WaitForEndOfFrame();
        }

        if (FindObjectOfType<TurnController>() == null)
        {
            TurnController turnManager = Resources.Load<TurnController>("Prefabs/TurnController");
            turnManager = (TurnController)TurnController.Instantiate(turnManager, Vector3.zero, Quaternion.identity);
            turnManager.name = "TurnController";
            turnManager.transform.SetParent(this.transform);
            yield return new WaitForEndOfFrame();
        }

        if (FindObjectOfType<ChampsData>() == null)
        {
            ChampsData champDataManager = Resources.Load<ChampsData>("Prefabs/ChampDataController");
            champDataManager = (ChampsData)ChampsData.Instantiate(champDataManager, Vector3.zero, Quaternion.identity);
            champDataManager.name = "ChampDataController";
            champDataManager.transform.SetParent(this.transform);
            yield return new WaitForEndOfFrame();
        }

        if (FindObjectOfType<ChampionshipController>() == null)
        {
            ChampionshipController championshipController = Resources.Load<ChampionshipController>("Prefabs/ChampionshipController");
            championshipController = (ChampionshipController)ChampionshipController.Instantiate(championshipController, Vector3.zero, Quaternion.identity);
            championshipController.name = "ChampionshipController";
            championshipController.transform.SetParent(this.transform);
            yield return new WaitForEndOfFrame();
        }

        if (FindObjectOfType<FinanceController>() == null)
        {
            FinanceController financeController = Resources.Load<FinanceController>("Prefabs/FinanceController");
            financeController = (FinanceController)FinanceController.Instantiate(financeController, Vector3.zero, Quaternion.identity);
            financeController.name = "FinanceController";
            financeController.transform.SetParent(this.transform);
            yield return new WaitForEndOfFrame();
        }

        if (FindObjectOfType<SponsorState>() == null)
        {
            SponsorState sponsorState = Resources.Load<SponsorState>("Prefabs/SponsorState");
            sponsorState = (SponsorState)SponsorState.Instantiate(sponsorState, Vector3.zero, Quaternion.identity);
            sponsorState.name = "SponsorState";
            sponsorState.transform.transform.SetParent(this.transform);
            yield return new WaitForEndOfFrame();
        }

        if (FindObjectOfType<MarketState>() == null)
        {
            MarketState marketState = Resources.Load<MarketState>("Prefabs/MarketState");
            marketState = (MarketState)MarketState.Instantiate(marketState, Vector3.zero, Quaternion.identity);
            marketState.name = "MarketState";
            marketState.transform.transform.SetParent(this.transform);
            yield return new WaitForEndOfFrame();
        }

        // _statesLoaded is set right after LoadStates, so a pause during the earlier startup
        // frames does not save before the stored data has been read.
        LoadStates();
        _statesLoaded = true;
        yield return new WaitForEndOfFrame();

        InitTurnableControllers();
        yield return new WaitForEndOfFrame();

        ShopController.Instance.Init();
        yield return new WaitForEndOfFrame();

        TyresConfig.Instance.Init();
        yield return new WaitForEndOfFrame();

        AudioConfiguration.instance.Init();
        yield return new WaitForEndOfFrame();

        IPAdsManager.Instance.Init();
        yield return new WaitForEndOfFrame();

        if (OnLoaded != null)
            OnLoaded();
    }

    /// <summary>
    /// Ignores the request while an earlier async save is still running. The completion callback
    /// clears the flag, so the next call can start a new save.
    /// </summary>
    public void StartSaveStateAsync()
    {
        if (!_isSavingAsync)
        {
            _isSavingAsync = true;
            StartCoroutine(SaveStateAsync(() =>
            {
                _isSavingAsync = false;
            }));
        }
    }

    /// <summary>
    /// The paused argument is not checked, so states are saved both when the app is paused and when
    /// it resumes, but only after startup has loaded them.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (_statesLoaded)
            SaveStates();
    }

    /// <summary>
    /// FirstLaunch is set to false before SaveStates, so the saved user records that the app has
    /// already been launched.
    /// </summary>
    void OnApplicationQuit()
    {
        // Saving now current user info
        if (UserState.IsInstanced())
            UserState.Instance.CurrentUser.FirstLaunch = false;

        SaveStates();
    }

}
