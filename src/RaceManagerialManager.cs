/*
 * Runs a managerial race or qualifying session in a Unity scene: it spawns the cars, advances race
 * or qualifying time each frame, ranks the cars and moves the session through RaceState values,
 * raising events for listeners. Awake loads the circuit through StartCircuit, and Start builds the
 * grid with _LoadCars and sets STARTING. From STARTED on, Update accumulates time and LateUpdate
 * re-ranks the cars into _rank. In a race, cars move from _cars into _fixedCars or _fixedLowCars
 * as they end, while qualifying ranks cars by best lap. Static fields carry the circuit name, lap
 * count and qualifying result across scene loads, so a qualifying session sets the next race's
 * grid.
 */
using DradeVio.EventSystem;
using DradeVio.Teams;
using PrineFen.Garage;
using PrineFen.TeamMembers;
using PrineFen.Teams;
using IxvoZo;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RaceManagerialManager : SceneSingleton<RaceManagerialManager>
{
    private const float TIME_CAP_CHECK = 1;
    /// <summary>
    /// Raised with the previous state first and the new state second, before the stored state
    /// changes.
    /// </summary>
    public event Action<RaceState, RaceState> OnStateChange;

    public event Action<ManagerialCar> OnSwitchCar;

    /// <summary>
    /// Raised with the current ranking after each re-rank in LateUpdate.
    /// </summary>
    public event Action<List<ManagerialCar>> OnRankChange;


    public RaceType raceType;                       // <- Seguito dal manager per la gestione della gara
    public int numLaps = 10;                        // Numero di giri totali
    public int numCars = 4;                         // Numero di auto
    public Vector3 gCenter = Vector3.zero;          // Punto centro per la generazione in graph
    private RaceState _rState = RaceState.NONE;

    private List<ManagerialCar> _cars;              // Lista delle macchine in ordine corresponde a quella sul circuito
    private List<ManagerialCar> _fixedCars;         // Lista delle macchine ri-ordinata tramite posizione
    private List<ManagerialCar> _fixedLowCars;      // Lista delle macchine non ancora arrivate
    private List<ManagerialCar> _rank;              // Classifica relativa compresa di tutte le auto

    private ManagerialCar _playerCar1;              // Riferimento al manager della macchina del player 1
    private ManagerialCar _playerCar2;              // Riferimento al manager della macchina del player 2

    private DriverPlayerSelection _currentDriverSelection;


    /// <summary>
    /// Static so it survives the scene load between a qualifying session and the race; it is set
    /// when a qualifying session ends and cleared when any other session ends.
    /// </summary>
    private static List<CarLog> _qualResult;        // Classifica delle qualifiche
    /// <summary>
    /// Static like _qualResult; _LoadCars resets it to false whenever it builds the default grid.
    /// </summary>
    private static bool _hasQualifyBonus = false;   // Determina se l'utente ha un premio qualifica

    /// <summary>
    /// Static lap count written by Set and copied into numLaps in Awake.
    /// </summary>
    public static int trackLaps = 10;
    /// <summary>
    /// Static circuit name written by Launch or Set and passed to the circuit loader in
    /// StartCircuit.
    /// </summary>
    private static string circuitName = "C5";
    public bool generate;                           // Generazione del circuito prima dell'avvio della gara
    public float gWidth;                            // Larghezza del graph di generazione
    public float gHeight;                           // Altezza del graph di generazione
    public float gDeep;                             // Profondita del graph di generazione

    /// <summary>
    /// Time multiplier applied to race time and to the qualifying countdown; Awake takes it from
    /// the app configuration's normal playback value.
    /// </summary>
    private float _playbackTime = 1f;

    #region Qual Properties

    public string CircuitName { get { return circuitName; } }
    public List<CarLog> QualResult { get { return _qualResult; } }
    public bool HasQualifyBonus { get { return _hasQualifyBonus; } set { _hasQualifyBonus = value; } }

    #endregion


    public float PlaybackTime
    {
        get { return _playbackTime; }
        set { _playbackTime = value; }
    }

    /// <summary>
    /// The setter does nothing when the value is unchanged, so events fire only on real
    /// transitions.
    /// </summary>
    public RaceState CurrentState
    {
        get { return _rState; }
        set
        {
            if (_rState != value)
            {
                if (value == RaceState.ENDED)
                {
                    // Race audio stops whenever any session ends.
                    AudioConfiguration.instance.race.Stop(0);
                    if (raceType == RaceType.qualify)
                    {
                        var copyCars = new List<ManagerialCar>();
                        copyCars.AddRange(Cars);
                        // Cars with no valid best lap (zero or less) go after every car that has
                        // one. Example: best laps 0, 82.1 and 80.5 sort to 80.5, 82.1, 0.
                        copyCars.Sort((x, y) => {
                            if (x.BestTimeLap <= 0f && y.BestTimeLap <= 0f)
                                return 0;
                            if (x.BestTimeLap <= 0f)
                                return 1;
                            if (y.BestTimeLap <= 0f)
                                return -1;
                            return x.BestTimeLap.CompareTo(y.BestTimeLap);
                        });
                        // The order of this list, the best-lap order, is what _LoadCars later uses
                        // as the race grid.
                        _qualResult = new List<CarLog>();
                        foreach (var car in copyCars)
                        {
                            _qualResult.Add(new CarLog(car.Position, car.BestTimeLap,
                                    car.carNum, car.name, car.isPlayerCar, car.carColor, RaceType.qualify,
                                    car.PowerTuning.Type, car.AeroTuning.Type, car.Driver, car.GarageCar, car.SettedTyres, car.TeamRef));
                        }
                    }
                    else
                    {
                        // Clearing it after a race means the next race without a qualifying
                        // session falls back to the default grid in _LoadCars.
                        _qualResult = null;
                    }

                }
                // Only races put cars into their ending state; a qualifying session reaching
                // ENDING from the countdown leaves the cars as they are.
                if (value == RaceState.ENDING)
                {
                    if (raceType == RaceType.race)
                    {
                        foreach (var car in Cars)
                        {
                            car.SetEndingRace();
                        }
                    }
                }

                // Fired after qualifying results are built, so a listener reacting to ENDED can
                // already read QualResult; during the call CurrentState still returns the old
                // state.
                if (OnStateChange != null)
                    OnStateChange(_rState, value);

                // Fresh finishing lists are made only on the STARTING to STARTED step; this also
                // separates _fixedCars from _cars, which Start and Restart leave pointing at the
                // same list.
                if (value == RaceState.STARTED)
                {
                    if (_rState == RaceState.STARTING)
                    {
                        // Faccio il fix delle liste di fine gara
                        _fixedCars = new List<ManagerialCar>();
                        _fixedLowCars = new List<ManagerialCar>();
                    }
                }

                // Stored last, after every handler has run.
                _rState = value;
            }
        }
    }

    public ManagerialCar PlayerCar1 { get { return _playerCar1; } }
    public ManagerialCar PlayerCar2 { get { return _playerCar2; } }
    public DriverPlayerSelection CurrentDriverSelection { get { return _currentDriverSelection; } }

    /// <summary>
    /// Falls back to car 1 for any selection other than D1 or D2.
    /// </summary>
    public ManagerialCar CurrentPlayerCar
    {
        get
        {
            switch (_currentDriverSelection)
            {
                case DriverPlayerSelection.D1:
                    return _playerCar1;

                case DriverPlayerSelection.D2:
                    return _playerCar2;

                default:
                    return _playerCar1;
            }
        }
    }

    public List<ManagerialCar> FixedCars { get { return _fixedCars; } }

    public List<ManagerialCar> Cars { get { return _cars; } }
    public ManagerialCar BestRaceLapCar { get { return _bestRaceLapCar; } }

    private float _time;
    public float RaceTime { get { return _time; } }

    private float _qualyTime;
    public float QualyTime { get { return _qualyTime; } }

    private ManagerialCar _bestRaceLapCar;
    private bool _carsLoaded;
    public event Action<List<ManagerialCar>> OnCarsLoaded;

    /// <summary>
    /// Removing before adding keeps a listener from being registered twice; if cars are already
    /// loaded the listener is called at once, so late subscribers still receive the list.
    /// </summary>
    public void AddCarsLoadedListener(Action<List<ManagerialCar>> onCarsLoaded)
    {
        this.OnCarsLoaded -= onCarsLoaded;
        this.OnCarsLoaded += onCarsLoaded;
        if (_cars != null && _cars.Count > 0)
        {
            onCarsLoaded(_cars);
        }
    }

    public void RemoveCarsLoadedListener(Action<List<ManagerialCar>> onCarsLoaded)
    {
        this.OnCarsLoaded -= onCarsLoaded;
    }

    /// <summary>
    /// Rebuilds the car list from every ManagerialCar already in the scene rather than spawning new
    /// ones, puts them back on the grid and restarts the clock from zero.
    /// </summary>
    public void Restart()
    {
        _cars = new List<ManagerialCar>();
        _fixedCars = new List<ManagerialCar>();                               // Lista delle macchine ri-ordinata tramite posizione
        _fixedLowCars = new List<ManagerialCar>();                            // Lista delle macchine non ancora arrivate
        _rank = new List<ManagerialCar>();
        ManagerialCar[] Tracks = FindObjectsOfType<ManagerialCar>();
        for (int i = 0; i < Tracks.Length; i++)
        {
            _cars.Add(Tracks[i]);
        }
        // _DisposeCarsOnGrid re-inits each car and reorders _cars by Position before _fixedCars
        // takes the same list.
        _DisposeCarsOnGrid();
        _fixedCars = _cars;   // Lista delle macchine ordinate

        CurrentState = RaceState.STARTING;
        AudioConfiguration.instance.race.Play();
        _time = 0;
    }

    public List<ManagerialCar> GetPartialRank()
    {
        return _rank;
    }
    /// <summary>
    /// Sums championship race points per team over the current ranking. Example: with a ranking of
    /// team A, team B, team A, A gets the points for positions 1 and 3 and B those for position 2.
    /// </summary>
    public List<TeamRank> GetConstructorRank()
    {
        var res = new List<TeamRank>();
        var rank = GetPartialRank();
        for (int i = 0; i < rank.Count; i++)
        {
            // Overwrites each car's Position with its index plus one before the points are looked
            // up.
            rank[i].Position = i + 1;
            // Teams are matched by Id, so both cars of a team add to one entry.
            var temp = res.FindIndex(t => t.team.Id == rank[i].TeamRef.Id);
            if (temp != -1)
            {
                res[temp].points += ChampionshipController.Instance.GetRacePoints(rank[i].Position);
            }
            else
            {
                res.Add(new TeamRank(rank[i].TeamRef, 0, ChampionshipController.Instance.GetRacePoints(rank[i].Position)));
            }
        }

        return res;
    }

    /// <summary>
    /// The manager works only in scenes named Race or Qualify; anywhere else its object is
    /// destroyed before it registers as the singleton.
    /// </summary>
    protected override void Awake()
    {
        _playbackTime = AppConfiguration.instance.playbackTimeNormal;
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Race" || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Qualify")
        {
            base.Awake();
            // The qualifying countdown starts from the configured duration; in a race it stays
            // zero.
            if (raceType == RaceType.qualify) _qualyTime = AppConfiguration.instance.qualifyDuration;
            // Laps come from the static trackLaps written by Set before the scene loads.
            numLaps = trackLaps;
            RaceEventSystemConfiguration aaa = RaceEventSystemConfiguration.Instance;
            StartCircuit();
            // The start-line event is static, so the handler is removed before being added to
            // avoid a double registration, and removed again in OnDestroy.
            ManagerialCar.OnCarPassingStart -= ManagerialCar_OnCarPassingStart;
            ManagerialCar.OnCarPassingStart += ManagerialCar_OnCarPassingStart;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Keeps the car with the lowest BestTimeLap seen at start-line crossings, taking the first
    /// crossing car as is; strict less-than keeps the earlier car on a tie.
    /// </summary>
    private void ManagerialCar_OnCarPassingStart(ManagerialCar car)
    {
        if (_bestRaceLapCar == null)
            _bestRaceLapCar = car;
        else if (car.BestTimeLap < _bestRaceLapCar.BestTimeLap)
            _bestRaceLapCar = car;
    }

    /// <summary>
    /// Runs after Awake, so the lists made by StartCircuit exist before _LoadCars fills _cars.
    /// </summary>
    private void Start()
    {
        MeteoEventSystem.Instance.StartMeteo();
        _LoadCars();
        _fixedCars = _cars;   // Lista delle macchine ordinate
        CurrentState = RaceState.STARTING;
        AudioConfiguration.instance.race.Play();
        // The camera follows player car 1 at start whatever the current driver selection.
        Camera.main.GetComponent<IPSmoothFollow>().SetTarget(PlayerCar1.transform);
        // Listeners added before loading get the list here; later ones are served by
        // AddCarsLoadedListener.
        if (OnCarsLoaded != null)
            OnCarsLoaded(_cars);
    }

    /// <summary>
    /// Toggles between the two player drivers, falling back to D1 from any other value, then
    /// reports the newly selected car.
    /// </summary>
    public void SwitchPlayerCar()
    {
        switch (_currentDriverSelection)
        {
            case DriverPlayerSelection.D1:
                _currentDriverSelection = DriverPlayerSelection.D2;
                break;

            case DriverPlayerSelection.D2:
                _currentDriverSelection = DriverPlayerSelection.D1;
                break;

            default:
                _currentDriverSelection = DriverPlayerSelection.D1;
                break;
        }

        if (OnSwitchCar != null)
            this.OnSwitchCar(this.CurrentPlayerCar);
    }

    /// <summary>
    /// Any value other than D2 returns player car 1.
    /// </summary>
    public ManagerialCar GetPlayerCar(DriverPlayerSelection p)
    {
        switch (p)
        {
            case DriverPlayerSelection.D1:
            default:
                return PlayerCar1;

            case DriverPlayerSelection.D2:
                return PlayerCar2;
        }
    }

    public void SetCar1OnBox(bool onBox)
    {
        _playerCar1.isGoingBox = onBox;
    }

    public void SetCar2OnBox(bool onBox)
    {
        _playerCar2.isGoingBox = onBox;
    }

    /// <summary>
    /// Unlike CurrentPlayerCar, a selection other than D1 or D2 changes neither car.
    /// </summary>
    public void SetCarOnBox(bool onBox)
    {
        switch (_currentDriverSelection)
        {
            case DriverPlayerSelection.D1:
                _playerCar1.isGoingBox = onBox;
                break;

            case DriverPlayerSelection.D2:
                _playerCar2.isGoingBox = onBox;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Does nothing when the Race scene is already active; otherwise it stores the circuit name for
    /// StartCircuit and loads the race scene through the loading screen.
    /// </summary>
    public static void Launch(string cName)
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Race")
        {
            circuitName = cName;
            LoadingScreenManager.LoadScene(SceneIndexMap.Race);
        }
    }

    /// <summary>
    /// Only stores the values; they take effect when the next scene's Awake and StartCircuit read
    /// them.
    /// </summary>
    public static void Set(string cName, int nLaps)
    {
        circuitName = cName;
        trackLaps = nLaps;
    }

    /// <summary>
    /// Allocates fresh car and ranking lists, then asks the circuit singleton to load the stored
    /// circuit by name.
    /// </summary>
    public void StartCircuit()
    {
        _cars = new List<ManagerialCar>();
        _fixedCars = new List<ManagerialCar>();
        _fixedLowCars = new List<ManagerialCar>();
        _rank = new List<ManagerialCar>();
        SceneSingleton<Circuit>.Instance.LoadAll(circuitName);
    }

    /// <summary>
    /// Builds the grid once per manager; the _carsLoaded flag makes any later call return at once.
    /// </summary>
    private void _LoadCars()
    {
        if (_carsLoaded)
            return;
        // Two cars per team in the constructors' ranking, the user's team included.
        numCars = ChampionshipController.Instance.rankConstructors.Count * 2;

        // The default grid is used for a qualifying session and whenever no qualifying result is
        // stored; otherwise the race grid follows the stored qualifying order.
        if (raceType == RaceType.qualify || _qualResult == null || _qualResult.Count == 0)
        {
            _hasQualifyBonus = false;
            GameObject p2 = new GameObject();
            p2.name = "Cars";

            GameObject car = Resources.Load<GameObject>("Prefabs/GenericCar");

            GameObject E1 = Instantiate(car) as GameObject;
            
            // Grid slots are spaced 10.5 apart. Example: the player cars get 10.5 and 21, the
            // first bot 31.5 and the second 42.
            float position = 10.5f;

            E1.name = "PlayerCar1";
            E1.transform.SetParent(p2.transform, false);
            _playerCar1 = E1.GetComponent<ManagerialCar>();
            _playerCar1.isPlayerCar = true;
            IDriver driver;
            // Without a first driver the team's first test driver is used; either way the car
            // receives the result of Clone.
            if (UserState.Instance.CurrentUser.Team.FirstDriver != null)
            {
                driver = UserState.Instance.CurrentUser.Team.FirstDriver.Clone();
            }
            else
            {
                driver = UserState.Instance.CurrentUser.Team.FirstTestDriver.Clone();
            }
            _playerCar1.Driver = driver;
            _playerCar1.TeamRef = UserState.Instance.CurrentUser.Team;
            _playerCar1.Init(position, 1, AppConfiguration.instance.GetLiveryColorByCode(UserState.Instance.CurrentUser.Team.LiveryColorCode), TeamsController.Instance.GetUpgradedCar(UserState.Instance.CurrentUser.Team));
            // Player cars start on soft tyres here, while bots get tyres chosen for the weather.
            _playerCar1.SettedTyres = TyresFactory.Make(CompoundType.Soft);
            _playerCar1.carNum = 1;
            _cars.Add(_playerCar1);

            position += 10.5f;

            GameObject E2 = Instantiate(car) as GameObject;
            

            E2.name = "PlayerCar2";
            E2.transform.SetParent(p2.transform, false);
            _playerCar2 = E2.GetComponent<ManagerialCar>();
            _playerCar2.isPlayerCar = true;
            _playerCar2.carNum = 2;
            IDriver driver2;
            if (UserState.Instance.CurrentUser.Team.SecondDriver != null)
            {
                driver2 = UserState.Instance.CurrentUser.Team.SecondDriver.Clone();
            }
            else
            {
                driver2 = UserState.Instance.CurrentUser.Team.SecondTestDriver.Clone();
            }
            _playerCar2.Driver = driver2;
            _playerCar2.TeamRef = UserState.Instance.CurrentUser.Team;
            _playerCar2.Init(position, 2, AppConfiguration.instance.GetLiveryColorByCode(UserState.Instance.CurrentUser.Team.LiveryColorCode),TeamsController.Instance.GetUpgradedCar(UserState.Instance.CurrentUser.Team));
            _playerCar2.SettedTyres = TyresFactory.Make(CompoundType.Soft);
            _cars.Add(_playerCar2);

            position += 10.5f;
            // Bot grid numbers continue from 3 after the two player cars. Example: with four
            // teams, the three other teams give bots numbered 3 to 8.
            int number = 3;
            for (int i = 0; i < ChampionshipController.Instance.rankConstructors.Count; i++)
            {
                var team = ChampionshipController.Instance.rankConstructors[i].team;

                // The user's team is skipped because its two cars were already added as player
                // cars.
                if (team.Id == UserState.Instance.CurrentUser.Team.Id)
                {
                    continue;
                }
                GameObject E3 = Instantiate(car) as GameObject;

                E3.transform.SetParent(p2.transform, false);
                E3.name = "Bot" + number;
                ManagerialCar car3 = E3.GetComponent<ManagerialCar>();
                // carNum marks a car as its team's first or second car; the grid number is passed
                // separately to Init.
                car3.carNum = 1;
                car3.isPlayerCar = false;
                car3.Driver = team.FirstDriver.Clone();
                car3.TeamRef = team;
                car3.Init(position, number, AppConfiguration.instance.GetLiveryColorByCode(team.LiveryColorCode), TeamsController.Instance.GetUpgradedCar(team));
                car3.SettedTyres = MeteoEventSystem.Instance.GetBestTyreForCondition(team);
                // Bots get random aero and power tuning each time the grid is built.
                car3.AeroTuning = CarTuning.GetRandomAeroTuning();
                car3.PowerTuning = CarTuning.GetRandomPowerTuning();
                _cars.Add(car3);

                position += 10.5f;
                number++;

                GameObject E4 = Instantiate(car) as GameObject;

                E4.transform.SetParent(p2.transform, false);
                E4.name = "Bot" + number;
                ManagerialCar car4 = E4.GetComponent<ManagerialCar>();
                car4.carNum = 2;
                car4.isPlayerCar = false;
                car4.Driver = team.SecondDriver.Clone();
                car4.TeamRef = team;
                car4.Init(position, number, AppConfiguration.instance.GetLiveryColorByCode(team.LiveryColorCode), TeamsController.Instance.GetUpgradedCar(team));
                car4.SettedTyres = MeteoEventSystem.Instance.GetBestTyreForCondition(team);
                car4.AeroTuning = CarTuning.GetRandomAeroTuning();
                car4.PowerTuning = CarTuning.GetRandomPowerTuning();
                _cars.Add(car4);

                position += 10.5f;
                number++;
            }
        }
        else
        {
            // The qualifying-order grid starts at 1 and then steps by 10.5, giving slots 1, 11.5,
            // 22 and so on, with grid numbers following the log order from 1.
            float position = 1;
            int number = 0;
            GameObject p2 = new GameObject();
            p2.name = "Cars";

            GameObject car = Resources.Load<GameObject>("Prefabs/GenericCar");
            foreach (var log in _qualResult)
            {
                GameObject qualCar = Instantiate(car);

                qualCar.name = log.name;
                qualCar.transform.SetParent(p2.transform, false);
                ManagerialCar qCar = qualCar.GetComponent<ManagerialCar>();
                qCar.isPlayerCar = log.isPlayerCar;
                qCar.carNum = log.numCar;
                qCar.Driver = log.driver;
                qCar.TeamRef = log.team;
                qCar.Init(position, number + 1, log.carColor, log.car);
                qCar.PowerTuning = CarTuning.Make(log.powerTuning);
                qCar.AeroTuning = CarTuning.Make(log.aeroTuning);
                qCar.DriverBehavior = DriverBehavior.Make<NeutralDriverBehavior>();
                // Every car first gets a weather-based tyre; player cars then take the tyre stored
                // in their log instead.
                qCar.SettedTyres = MeteoEventSystem.Instance.GetBestTyreForCondition(qCar.TeamRef);

                if (qCar.isPlayerCar)
                {
                    qCar.SettedTyres = log.tyre;
                    // The logged car number decides which player slot the car fills; any value
                    // other than 1 becomes player car 2.
                    if (qCar.carNum == 1)
                    {
                        _playerCar1 = qCar;
                    }
                    else
                    {
                        _playerCar2 = qCar;
                    }
                }
                _cars.Add(qCar);
                position += 10.5f;
                number++;
            }

        }

        _carsLoaded = true;
    }

    /// <summary>
    /// Race time grows by frame time times the playback multiplier while STARTED or ENDING.
    /// Example: with playback 2 and a 0.02 s frame, 0.04 s is added.
    /// </summary>
    private void Update()
    {
        if (CurrentState == RaceState.STARTED || CurrentState == RaceState.ENDING)
        {
            _time += Time.deltaTime * _playbackTime;
        }

        // The qualifying countdown runs only in STARTED; when it reaches zero it is clamped there
        // and the session moves to ENDING, which stops further countdown.
        if (raceType == RaceType.qualify && CurrentState == RaceState.STARTED)
        {
            if (_qualyTime > 0)
            {
                _qualyTime -= Time.deltaTime * SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime;
                if (_qualyTime <= 0)
                {
                    _qualyTime = 0;
                    CurrentState = RaceState.ENDING;
                }
            }
        }
    }

    private float _timeCheck = 0;
    /// <summary>
    /// Ranking runs in LateUpdate, after the frame's Update calls; races rank by lap progress,
    /// qualifying by best lap.
    /// </summary>
    private void LateUpdate()
    {
        _timeCheck = 0;
        if (CurrentState == RaceState.STARTED || CurrentState == RaceState.ENDING)
        {
            if (raceType == RaceType.race)
                _CheckCarsPosition();
            if (raceType == RaceType.qualify)
                _CheckCarPositionQual();
        }
        _timeCheck += Time.deltaTime;
    }

    protected override void OnDestroy()
    {
        RaceEventSystemConfiguration.Dispose();
        ManagerialCar.OnCarPassingStart -= ManagerialCar_OnCarPassingStart;
        base.OnDestroy();
    }

    /// <summary>
    /// Gives each car a slot one unit apart in list order, numbered from 1, then sorts _cars by
    /// each car's Position.
    /// </summary>
    private void _DisposeCarsOnGrid()
    {
        float posY = 1;
        for (int i = 0; i < _cars.Count; i++)
        {
            _cars[i].Init(posY, i + 1);
            posY++;
        }
        _cars = _cars.OrderBy(item => item.Position).ToList();
    }

    /// <summary>
    /// Moves each car that has ended out of _cars: those that completed numLaps go to _fixedCars,
    /// the rest to _fixedLowCars. If _cars is already empty, the race is ended at once.
    /// </summary>
    private void _CheckCarsPosition()
    {
        if (_cars.Count == 0)
        {
            CurrentState = RaceState.ENDED;
            return;
        }
        List<ManagerialCar> tmp = new List<ManagerialCar>(_cars);
        _cars = new List<ManagerialCar>();
        for (int i = 0; i < tmp.Count; i++)
        {
            if (!tmp[i].HasEnded)
            {
                _cars.Add(tmp[i]);
            }
            else
            {
                if (tmp[i].CurrentLap >= numLaps)
                {
                    _fixedCars.Add(tmp[i]);
                }
                else
                {
                    _fixedLowCars.Add(tmp[i]);
                }
            }
        }

        _ReorderCars();

        // The race enters ENDING as soon as the leader has ended without retiring.
        if (_rank[0].HasEnded && !_rank[0].HasRetired)
            CurrentState = RaceState.ENDING;

        // The race closes only when both player cars have ended during ENDING; cars still running
        // are then finished off before ENDED is set.
        if (PlayerCar1.HasEnded && PlayerCar2.HasEnded && CurrentState == RaceState.ENDING)
        {
            _ElaborateRamainingCars();
            CurrentState = RaceState.ENDED;
            // The ranking is reported on every check, including the closing one after ENDED has
            // been set.
            _NotifyRankChange();
        }
        else
        {
            _NotifyRankChange();
        }
    }

    /// <summary>
    /// Finishes every car still in _cars by copying its last lap time into the current lap and
    /// adding one lap, then sorts them into the finishing lists. Example: with numLaps 10, a car on
    /// lap 9 reaches 10 and joins _fixedCars; one on lap 8 reaches 9 and joins _fixedLowCars.
    /// </summary>
    private void _ElaborateRamainingCars()
    {
        foreach (var car in _cars)
        {
            float m = car.LastCarLap.LapTime;
            car.CurrentCarLap.LapTime = m;
            car.CurrentLap++;
            car.SetEarlyRaceClose(m);
            car.EndRace();
        }
        List<ManagerialCar> tmp = new List<ManagerialCar>(_cars);
        _cars = new List<ManagerialCar>();
        for (int i = 0; i < tmp.Count; i++)
        {
            if (tmp[i].CurrentLap >= numLaps)
            {
                _fixedCars.Add(tmp[i]);
            }
            else
            {
                _fixedLowCars.Add(tmp[i]);
            }
        }

        _ReorderCars();
    }

    /// <summary>
    /// Ranks all cars together: more laps first; on equal laps, equal CurrentProgressLap is settled
    /// by lower TotalTime, otherwise larger CurrentTrackProgress goes ahead. Example: a car on lap
    /// 5 ranks ahead of one on lap 4 whatever their progress. Positions are then written from 1 in
    /// that order.
    /// </summary>
    private void _ReorderCars()
    {
        _rank = new List<ManagerialCar>(_fixedCars);
        _rank.AddRange(_cars);
        _rank.AddRange(_fixedLowCars);

        _rank.Sort((a, b) =>
        {
            if (a.CurrentLap < b.CurrentLap)
                return 1;

            if (a.CurrentLap > b.CurrentLap)
                return -1;

            if (a.CurrentProgressLap == b.CurrentProgressLap)
                return a.TotalTime.CompareTo(b.TotalTime);


            return -1 * a.CurrentTrackProgress.CompareTo(b.CurrentTrackProgress);
        });

        int counter = 1;

        for (int i = 0; i < _rank.Count; i++)
        {
            _rank[i].Position = counter;
            counter++;
        }
    }

    /// <summary>
    /// Qualifying ranking uses the same best-lap rule as the results built on ENDED, with cars
    /// lacking a lap time last, and writes positions from 1.
    /// </summary>
    private void _CheckCarPositionQual()
    {
        _rank = new List<ManagerialCar>(_cars);
        _rank.Sort((x, y) => {
            if (x.BestTimeLap <= 0f && y.BestTimeLap <= 0f)
                return 0;
            if (x.BestTimeLap <= 0f)
                return 1;
            if (y.BestTimeLap <= 0f)
                return -1;
            return x.BestTimeLap.CompareTo(y.BestTimeLap);
        });

        for (int i = 0; i < _rank.Count; i++)
        {
            _rank[i].Position = i + 1;
        }

        _NotifyRankChangeQual();
    }

    /// <summary>
    /// Listeners receive the _rank list itself, which the next re-rank replaces with a new list.
    /// </summary>
    private void _NotifyRankChange()
    {
        if (OnRankChange != null)
        {
            var partialList = this.GetPartialRank();
            OnRankChange(partialList);
        }
    }
    private void _NotifyRankChangeQual()
    {
        if (OnRankChange != null)
        {
            OnRankChange(_rank);
        }
    }

    /// <summary>
    /// A wet value above 0.7 gives FullWet. Random.Range with ints excludes the upper bound, so
    /// Range(0, 4) == 0 is a 1 in 4 chance: at wet 0.65 a car gets FullWet one time in four and
    /// Hard otherwise. Below 0.1 the result is always Soft.
    /// </summary>
    private Tyres _GetBestTyreForCondition(ITeam t)
    {
        CompoundType tireType = CompoundType.Soft;
        if (MeteoEventSystem.Instance.wet > 0.7f)
        {
            tireType = CompoundType.FullWet;
        }
        else if (MeteoEventSystem.Instance.wet > 0.6f)
        {
            // The test is strictly greater, so wet of exactly 0.6 falls to the next band.
            tireType = UnityEngine.Random.Range(0, 4) == 0 ? CompoundType.FullWet : CompoundType.Hard;
        }
        else if (MeteoEventSystem.Instance.wet >= 0.5f)
        {
            // Middle bands by example: at wet 0.55 FullWet one time in two, else Hard; at 0.45
            // FullWet one in three, else Medium; at 0.35 Medium one in three, else Soft; at 0.2
            // Medium one in five, else Soft.
            tireType = UnityEngine.Random.Range(0, 2) == 0 ? CompoundType.FullWet : CompoundType.Hard;
        }
        else if (MeteoEventSystem.Instance.wet >= 0.4f)
        {
            tireType = UnityEngine.Random.Range(0, 3) == 0 ? CompoundType.FullWet : CompoundType.Medium;
        }
        else if (MeteoEventSystem.Instance.wet >= 0.3f)
        {
            tireType = UnityEngine.Random.Range(0, 3) == 0 ? CompoundType.Medium : CompoundType.Soft;
        }
        else if (MeteoEventSystem.Instance.wet >= 0.1f)
        {
            tireType = UnityEngine.Random.Range(0, 5) == 0 ? CompoundType.Medium : CompoundType.Soft;
        }
        else
        {
            tireType = CompoundType.Soft;
        }

        return TyresFactory.Make(tireType, t);
    }
}
