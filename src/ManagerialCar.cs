/*
 * Moves one car marker along a track or pit-lane spline each frame, using speed stats blended from
 * the car's values and the driver's technique, and keeps its lap, sector and best-lap timing. Init
 * must run after Driver is set: it resets state through _Awake, computes the baseline stats and,
 * two frames later, places the car on the grid or in its box. Each frame Update restores the
 * baseline stats, lets radio orders, driver behavior, tunings, tyres and (in races) race events
 * change them, then advances the car using a curve look-ahead. The box path runs the pit stop and
 * tyre swap before handing the car back to the track spline, and in qualifying it also decides
 * when AI cars leave their box.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using IxvoZo;

using DG.Tweening;

using PrineFen.TeamMembers;
using PrineFen.Teams;
using PrineFen.Cars;
using PrineFen.Garage;

using DradeVio.AI;
using DradeVio.EventSystem;

public class ManagerialCar : MonoBehaviour
{
    /// <summary>
    /// Raised from the CurrentLap setter whenever the lap counter is set above 1, so it marks the
    /// end of a timed lap.
    /// </summary>
    public static event Action<ManagerialCar> OnCarPassingStart; 
    /// <summary>
    /// Raised with the sector just finished, before the sector counter advances, and only once the
    /// car is on lap 1 or later.
    /// </summary>
    public static event Action<ManagerialCar, int> OnCarPassingSector;

	/// <summary>
	/// Pit-lane speed used while moving on the box spline and not stopped; the box updates multiply
	/// it by the playback time.
	/// </summary>
	public const float BOX_SPEED = 10F;	
	private const float FIXED_HEIGHT_POINT = 0.5f;
	/// <summary>
	/// AI qualifying exit threshold compared with QualyTime in _EvaluateQualExit; DisposeOnBox
	/// draws it for AI cars, and 0 means draw a new one on the next stop.
	/// </summary>
	private float _qualPitExitTime = 120F;
    public int carNum = 1;

	public SplineObject splineTrack; 
	public SplineObject splineBox; 
	public Color carColor;
	public SplineWalkerMode mode;

	private float _maxSpeed;			
	private float _minSpeed;		
	private float _acc;				
	private float _visibility;		
	private float _pitTime;
	
	/// <summary>
	/// Lap cap set by SetEndingRace; the default 99 only limits races longer than 98 laps.
	/// </summary>
	private int _lapToEnd = 99;
	/// <summary>
	/// Distance along the current spline, track or box; in Loop mode it wraps by the spline length.
	/// </summary>
	private float _progress;			
	/// <summary>
	/// Track distance read by CurrentProgressLap; copied from _progress after each track step and
	/// set directly by ExitFromBox and the box exits.
	/// </summary>
	private float _trackProgress;		
	/// <summary>
	/// Distance driven since the last tyre change, passed to Tyres.UpdateJourney; every pit stop
	/// and placement resets it.
	/// </summary>
	private float _totalTyreProgress;	

	private float _normalizedProgress;	
	private float _currentSpeed;
	private float _currentAngle;
	/// <summary>
	/// Fraction of a lap per sector, e.g. 3 sectors give 0.333, so boundaries fall at 0.333, 0.667
	/// and 1.0 of normalized progress.
	/// </summary>
	private float _sectorSlice = 0f;
	private int _currSector = 1;
	private int _pitNum = 0;
	
	public bool isGoingBox = false;
	public bool isPlayerCar = false;
	public bool _isOnBox;
	/// <summary>
	/// Normalized point on the box spline where this car stops, derived from its grid position.
	/// </summary>
	private float _boxPosition = 0.5F;
	private bool _isStop;
	private bool _isExitingFromBox;

	private SplineObject _currentSpline;

	private CarLap _currLap;
	private CarLap _bestLap;
	private CarLap _lastLap;

	private float _time;
	private float _lastTime;

	private int _laps;
	private bool _hasEnded;
	private bool _isEnding;
	private bool _hasRetired;
	
	private int _position;
	private int _qualNumLap = 1;

	private float _initialMaxSpeed;
	private float _initialMinSpeed;
	private float _initialAcc;
	private float _initialVisibility;
	public float _initialPitStopTime;
	private IDriver _driver;
	private IDriver _initialDriver;
	private ITeam _teamRef;

	private ICar _car;
	private AControllerAI _controllerAI;
	private RaceEventSystem _evtSystem;

	[SerializeField]
	private ParticleSystem _smoke;
	/// <summary>
	/// Active radio orders keyed by Id; an Id present in either dictionary blocks a new order with
	/// that Id.
	/// </summary>
	private Dictionary<string, ACarRadioOrder> _ros = new Dictionary<string, ACarRadioOrder>();
	private Dictionary<string, ADriverRadioOrder> _rosD = new Dictionary<string, ADriverRadioOrder>();

	#region DriverBehavior
	private DriverBehavior _behavior;
	#endregion

	#region CarTuning
	private CarTuning _powerTuning;
	private CarTuning _aeroTuning;
	#endregion

	#region Tyring
	private Tyres _settedTyres;
	private Tyres _nextTyres;
	#endregion

	#region RaceDynamicEvents
	public List<IRaceEventEffect> _raceEvents = new List<IRaceEventEffect>();
	#endregion

	#region RaceMechanic
	/// <summary>
	/// When both this and the attacking flag are set, _MoveCarBySpeed pins speed to the car held by
	/// _bagarTrigger.
	/// </summary>
	private bool _inBagare;
	private bool _isAttackingBagare;
	private bool _mustToOvertake;
	[SerializeField]
    private CarTrigger _bagarTrigger;
    #endregion

	/// <summary>
	/// Speed multiplier from the manager: track updates run its truncated value as a step count,
	/// box updates multiply movement by it.
	/// </summary>
	private float _playbackTime
    {
        get { return SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime; }
    }

    #region CarStats
	public float InitialMaxSpeed
    {
        get { return _initialMaxSpeed; }
    }
    public float InitialMinSpeed
    {
        get { return _initialMinSpeed; }
    }
    public float InitialAcc
    {
        get { return _initialAcc; }
    }
    public float InitialVisibility
    {
        get { return _initialVisibility; }
    }
    public float IntialPitStopTime
    {
        get { return _initialPitStopTime; }
    }
    public float maxSpeed
	{
		get { return _maxSpeed; }		
		set { _maxSpeed = value; }
	}
	public float minSpeed
	{
		get { return _minSpeed; }		
		set { _minSpeed = value; }
	}
	public float acc
	{
		get { return _acc; }		
		set { _acc = value; }
	}
	public float visibility
	{
		get { return _visibility; }		
		set { _visibility = value; }
	}
	public float pitTime
    {
        get { return _pitTime; }
        set { _pitTime = value; }
    }
	#endregion

	#region CarControls

	public int PitNum 
	{
		get { return _pitNum; } 
	}

	public float CurrentSpeed
	{
		get { return _currentSpeed; } 
	}

	public bool IsExitingFromBox 
	{
		get { return _isExitingFromBox; } 
	}

	public Dictionary<string, ACarRadioOrder> CarRadioOrders 
	{
		get { return _ros; } 
	}

	public Dictionary<string, ADriverRadioOrder> DriversRadioOrders 
	{
		get { return _rosD; } 
	}

	/// <summary>
	/// Routes the order by runtime type; an order of neither subtype is ignored.
	/// </summary>
	public void SetRadioOrder(ARadioOrder ro)
	{
		if(ro is ACarRadioOrder)
		{
			_SetCarRadioOrder((ACarRadioOrder) ro);
			return;
		}
		if(ro is ADriverRadioOrder)
		{
			_SetDriverRadioOrder((ADriverRadioOrder) ro);
			return;
		}
	}

	/// <summary>
	/// Adds once; adding the same effect again changes nothing.
	/// </summary>
	public void SetRaceEvent(IRaceEventEffect re)
	{
		if(!_raceEvents.Contains(re))
			_raceEvents.Add(re);
	}

	public void UnsetRaceEvent(IRaceEventEffect re)
	{
		if(_raceEvents.Contains(re))
			_raceEvents.Remove(re);
	}

	/// <summary>
	/// Runs the order only on first registration; a repeat with the same Id is neither run again
	/// nor replaces the stored one.
	/// </summary>
	private void _SetCarRadioOrder(ACarRadioOrder ro)
	{
		if(!_ros.ContainsKey(ro.Id))
		{
			ro.Run(new RadioOrderInputCar(this));
			_ros.Add(ro.Id, ro);
		}
	}

	private void _SetDriverRadioOrder(ADriverRadioOrder ro)
	{
		if(!_rosD.ContainsKey(ro.Id))
		{
			ro.Run(new RadioOrderInputDriver(this.Driver));
			_rosD.Add(ro.Id, ro);
		}
	}

	/// <summary>
	/// Removes by Id, so any order object carrying that Id clears the entry in either dictionary.
	/// </summary>
	public void UnsetRadioOrder(ARadioOrder ro)
	{
		if(_ros.ContainsKey(ro.Id))
			_ros.Remove(ro.Id);
		if(_rosD.ContainsKey(ro.Id))
			_rosD.Remove(ro.Id);
	}

	public bool CanUseRadioOrder(ARadioOrder ro)
	{
		return !_ros.ContainsKey(ro.Id) && !_rosD.ContainsKey(ro.Id);
	}

	#endregion

	#region CarDatas
	public int NumberOfLapQual
	{
		get { return _qualNumLap; }
		set { _qualNumLap = value; }
	}
	/// <summary>
	/// Fraction of the current lap, e.g. 250 along a 1000-long track gives 0.25.
	/// </summary>
	public float CurrentProgressLap
	{
		get { return _trackProgress / splineTrack.Length;}
	}

	/// <summary>
	/// Laps plus the lap fraction, e.g. 0.25 on lap 2 gives 2.25.
	/// </summary>
	public float CurrentTrackProgress
	{
		get { return _trackProgress / splineTrack.Length + _laps;}
	}

	public int CurrentLap 
    { 
        get { return _laps; } 
        set {
        	// In a race the first move off lap 1 seeds the best lap with lap 1, so the comparison
        	// below always has a best to beat.
        	if(RaceManagerialManager.Instance.raceType == RaceType.race && _laps == 1 && _bestLap == null)
        		_bestLap = (CarLap) _currLap.Clone();
        	// Snapshot the finished lap before the counter and timing are overwritten.
        	if(_laps > 0)
        		_lastLap = (CarLap) _currLap.Clone();
        	_laps = value;

        	// From lap 2 on, _time becomes the race time at this crossing and lap time is measured
        	// as RaceTime minus it; going from 0 to 1 leaves _time as it was, so lap 1 is timed
        	// from that earlier value.
        	if(_laps > 1)
        	{
        		_lastTime = _time;
	        	_time = RaceManagerialManager.Instance.RaceTime;
	        	
	        	if(_currLap.LapTime > 0)
	        	{
	        		// A zero best counts as no best; only a strictly faster lap replaces it, so
	        		// ties keep the older one.
	        		if(_bestLap == null ||  _bestLap.LapTime == 0 || _currLap.LapTime <  _bestLap.LapTime)
	        			_bestLap = (CarLap) _currLap.Clone();	
	        	}
	        	if(OnCarPassingStart != null) OnCarPassingStart(this);
        	}
        	// Reset after all clones so the snapshots keep the finished times.
        	_currLap.LapTime = 0;
        	_currSector = 1;
       	}
    }
    public int CurrentSector 
    { 
        get { return _currSector; } 
        // Stores the time of the sector being left, raises the event, then moves on; before lap 1
        // the assignment is dropped and the sector stays 1.
        private set {
        	if(_laps >= 1)
        	{
	        	_currLap.SetSectorTime(_currSector);
	        	if(OnCarPassingSector != null) OnCarPassingSector(this, _currSector);
	        	_currSector = value;
        	}
       	}
    }
	public CarLap CurrentCarLap
	{
		get { return _currLap; }
	}
	public CarLap LastCarLap
	{
		get { return _lastLap; }
	}
	public CarLap BestCarLap
	{
		get { return _bestLap; }
	}

	public float TotalTime
	{
		get { return _time; }
	}

	public float TimeLap
	{
		get { return _currLap.LapTime; }
	}
	public float BestTimeLap
	{
		get {
			if(_bestLap != null)
				return _bestLap.LapTime;
			return 0f;
		}
	}
	public float LastTimeLap
	{
		get {
			if(_lastLap != null)
				return _lastLap.LapTime;
			return 0f;
		}
	}
	public int Position{ 
		get { return _position; }
		set { _position = value; }
	}

	public bool HasEnded
    {
        get { return _hasEnded; }
    }
    public bool HasRetired
    {
        get { return _hasRetired; } 
    }

    public bool IsEnding
    {
        get { return _isEnding ; }
    }
    #endregion

	public IDriver Driver
	{
		get { return _driver; }
		// Keeps a clone as the baseline; _UpdateRadioOrders rebuilds _driver from it each frame so
		// driver orders never stack.
		set 
		{
			_driver = value;
			_initialDriver = _driver.Clone();
		}
	}

	public ITeam TeamRef
	{
		get { return _teamRef; }
		set { _teamRef = value; }
	}

	public ICar GarageCar
	{
		get { return _car; }
	}

	public DriverBehavior DriverBehavior
	{
		get { return _behavior; }
		set { _behavior = value; }
	}
	public CarTuning PowerTuning
	{
		get { return _powerTuning; }
		set { _powerTuning = value; }
	}
	public CarTuning AeroTuning
	{
		get { return _aeroTuning; }
		set { _aeroTuning = value; }
	}
	public Tyres SettedTyres
    {
        get { return _settedTyres; }
        // Assigning tyres also starts them under the current weather, so a pit-stop swap restarts
        // their use.
        set { 
			_settedTyres = value;
			_settedTyres.StartToUse(MeteoEventSystem.Instance.raceWeatherCondition);
		}
    }
	public Tyres NextTyres
    {
        get { return _nextTyres; }
        set { _nextTyres = value; }
    }
	public bool InBagare
	{
		get { return _inBagare; }	
		set { _inBagare = value;}
	}	
	public bool IsAttackingBagar
	{
		get { return _isAttackingBagare; }	
		set { _isAttackingBagare = value;}
	}	
	public bool MustToOvertake
	{
		get { return _mustToOvertake; }	
		set { _mustToOvertake = value;}
	}

	/// <summary>
	/// Resets per-race state; called from Init, not by Unity. Qualifying cars start on the box
	/// spline, race cars on the track.
	/// </summary>
	private void _Awake()
	{
		splineTrack = SceneSingleton<Circuit>.Instance.Track;
		splineBox = SceneSingleton<Circuit>.Instance.Box;

		_behavior = global::DriverBehavior.Make<NeutralDriverBehavior>();
		_powerTuning = CarTuning.Make<CarTuningNeutral>();
		_aeroTuning = CarTuning.Make<CarTuningNeutral>();

        // Scales the marker to the circuit's drawn line width.
        float lineSizeByCircuit = ((Component) splineTrack).GetComponentInChildren<CircuitDrawer>().LineSize;
        transform.localScale = new Vector3(lineSizeByCircuit, lineSizeByCircuit, lineSizeByCircuit);

		if(RaceManagerialManager.Instance.raceType == RaceType.qualify)
		{
			_currentSpline = splineBox;
		}
		else
		{
			_currentSpline = splineTrack;
		}

		_progress =
		_trackProgress = 
		_normalizedProgress = 0.0f;

		_isOnBox = false;
		_isStop = false;
		_isExitingFromBox = false;
		_laps = 0;
		_pitNum = 0;
		_currLap = new CarLap();

		_sectorSlice = 1f / AppConfiguration.instance.numSectorOnRace;

		// Top-down circuits need the marker turned 90 degrees about X; _SetPosition repeats this
		// turn after every move.
		if(splineTrack.TopDown)
			transform.localRotation = Quaternion.Euler(new Vector3(90f, 0f, 0f));
	}

	/// <summary>
	/// Places the car prog along the current spline with neutral behavior and zero tyre distance; a
	/// value past the spline end is folded back as the walker mode requires.
	/// </summary>
	public void DisposeOnGrid(float prog, int pos)
	{
		_behavior = global::DriverBehavior.Make<NeutralDriverBehavior>();
		
		_hasEnded = false;
		_progress = _trackProgress = prog;

		_normalizedProgress = _progress / _currentSpline.Length;
		if (_normalizedProgress > 1.0f)
		{
			if (mode == SplineWalkerMode.Once) 
			{
				_normalizedProgress = 1.0f;
				_progress = _currentSpline.Length;
			}
			else if (mode == SplineWalkerMode.Loop) 
			{
				_normalizedProgress -= 1.0f;
				_progress -= _currentSpline.Length;
			}
			else 
			{
				_normalizedProgress = 2.0f - _normalizedProgress;
			}
		}

		Vector3 p = _currentSpline.GetMappedPoint(_normalizedProgress, Vector3.up * FIXED_HEIGHT_POINT); 
        transform.localPosition = p;

        Position = pos;
        // Centres the grid index, e.g. 20 cars: position 0 gives 0.5 + (-10/20)*0.8 = 0.1 and
        // position 19 gives 0.86, spreading stops over 0.1 to 0.9.
        pos = pos - (RaceManagerialManager.Instance.numCars / 2);
        _boxPosition = 0.5f + ((float) pos/(float) RaceManagerialManager.Instance.numCars) * 0.8f; //.8 is the range between animation
        _totalTyreProgress = 0f;
	}

	public void DisposeOnBox(int pos)
	{
		// AI exit threshold drawn between half the session plus 30 and the session minus 30, e.g.
		// 600 gives 330 to 570.
		if(!isPlayerCar)
			_qualPitExitTime = UnityEngine.Random.Range(AppConfiguration.instance.qualifyDuration / 2f + 30f, AppConfiguration.instance.qualifyDuration - 30f);
		
		_behavior = global::DriverBehavior.Make<PushDriverBehavior>();

        Position = pos;
        pos = pos - (RaceManagerialManager.Instance.numCars / 2);
        _boxPosition = 0.5f + ((float) pos/(float) RaceManagerialManager.Instance.numCars) * 0.8f; //.8 is the range between animation

        // EnterOnBox clears _isStop and the progress, so both are set after it.
        EnterOnBox ();
        _isStop = true;
        _normalizedProgress = _boxPosition;
        _progress = _normalizedProgress * _currentSpline.Length;        
        
        Vector3 p = _currentSpline.GetMappedPoint(_normalizedProgress, Vector3.up * FIXED_HEIGHT_POINT); 
        transform.localPosition = p;
        _totalTyreProgress = 0f;
	}
	
	/// <summary>
	/// Stops movement and hides the markers. A finishing car has its lap count clamped to the race
	/// length and its progress put at the lap end; a retired car keeps its progress.
	/// </summary>
	public void EndRace()
	{
		_hasEnded = true;
		
		transform.FindChild("Ball").gameObject.SetActive(false);
        transform.FindChild("BallOut").gameObject.SetActive(false);

		if(!_hasRetired)
		{
			if (_laps > RaceManagerialManager.Instance.numLaps) _laps = RaceManagerialManager.Instance.numLaps;
			if (_laps > _lapToEnd) _laps = _lapToEnd;
			_trackProgress = 
			_progress = splineTrack.Length;
			_normalizedProgress = 1f;

		}
	}
	
	/// <summary>
	/// Sets the ended flags at once so updates stop, shows smoke for 5 seconds, then calls EndRace;
	/// the null check covers the object being destroyed meanwhile.
	/// </summary>
	public void Retire()
	{
		_hasEnded = true;
		_hasRetired = true;
		_smoke.Play ();
		Utils.CallDelayCoroutine(()=>
		{
			if(this != null) 
			{
				_smoke.Stop ();
				EndRace ();
			}
		}, 5f, null);
	}

	/// <summary>
	/// Freezes the lap cap at the current lap, so UpdateBySpeed ends the car when it next crosses
	/// the line.
	/// </summary>
	public void SetEndingRace()
	{
		_isEnding = true;
		_lapToEnd = _laps;
	}

	/// <summary>
	/// Overrides the stored time with race time plus the padding, which TotalTime then returns.
	/// </summary>
	public void SetEarlyRaceClose(float timePadding)
	{
		_time = RaceManagerialManager.Instance.RaceTime + timePadding;
	}

	public void Init(float prog, int pos, Color c, ICar car)
	{
		_car = car;

		// Only race AI cars get a controller; qualifying AI leaves the box through
		// _EvaluateQualExit.
		if(!isPlayerCar && RaceManagerialManager.Instance.raceType == RaceType.race)
			_controllerAI = gameObject.AddComponent<GenericControllerAI>();

		// _SetCarPerformance reads Driver and _car, so Driver must be set before Init and _car is
		// assigned first.
		_Awake();
		_SetCarPerformance();

		carColor = c;
		transform.FindChild("Ball").GetComponent<SpriteRenderer>().color = carColor;

		if(isPlayerCar)
			transform.FindChild("BallOut").GetComponent<SpriteRenderer>().color = Color.white;
		else
			transform.FindChild("BallOut").GetComponent<SpriteRenderer>().color = carColor;

        // Placement waits two frames; prog is a distance behind the line, e.g. 30 on a 1000-long
        // track places the car at 970.
        Utils.CallWaitFrameCoroutine(() => {
        	if(SceneSingleton<RaceManagerialManager>.Instance.raceType == RaceType.qualify)
				DisposeOnBox(pos);
			else
				DisposeOnGrid(splineTrack.Length - prog, pos);

        }, 2, this);

        if(RaceManagerialManager.Instance.raceType == RaceType.race)
        {
        	_evtSystem = gameObject.AddComponent<RaceEventSystem>();
			_evtSystem.StartRaceEventSystem();
        }
    }

    /// <summary>
    /// Re-initialises with the stored color and car.
    /// </summary>
    public void Init(float prog, int pos)
	{
		Init(prog, pos, carColor, GarageCar);
	}

	/// <summary>
	/// Positive gaps mean slower than the best lap; with no best lap the gap methods return 0.
	/// </summary>
	public float GetGapOnLap()
	{
		if(_bestLap != null)
			return _currLap.LapTime - _bestLap.LapTime;
		return 0;
	}

	public float GetGapOnSector(int sector)
	{
		if(_bestLap != null)
			return _currLap.GetSectorTime(sector) - _bestLap.GetSectorTime(sector);
		return 0;
	}

	/// <summary>
	/// Returns -1 when there is no best lap, unlike the gap methods that return 0.
	/// </summary>
	public float GetBestTimeOnSector(int sector)
	{
		if(_bestLap != null)
			return _bestLap.GetSectorTime(sector);
		return -1;
	}

	public float GetGapOnLastSector()
	{
		if(_bestLap != null)
			return _currLap.GetSectorTime(_currSector) - _bestLap.GetSectorTime(_currSector);
		return 0;
	}

    /// <summary>
    /// Qualifying only: starts a run of numLap timed laps. The car stays on the box spline;
    /// clearing _isStop lets UpdateOnBoxQual move it, and _isExitingFromBox keeps it from stopping
    /// at its box position again.
    /// </summary>
    public void SendOutOfBox(int numLap = 1)
    {
		if(SceneSingleton<RaceManagerialManager>.Instance.raceType == RaceType.qualify)
		{
			_laps = 0;
			NumberOfLapQual = numLap;
			_currLap = new CarLap ();
			_isStop = false;
			_isExitingFromBox = true;
			// Track progress set to half the scaled box length, as WaitOnBox does.
			_trackProgress = (SceneSingleton<Circuit>.Instance.Box.Length / 2) * _currentSpline.transform.localScale.x;
			_totalTyreProgress = 0f;
		}
	}

	private void _SetCarPerformance()
	{				
		// Each stat is base times the granted share plus the rest scaled by technique, e.g. base
		// 200, share 0.8, technique 50 gives 160 + 200*0.2*0.5 = 180.
		float techniqueCoef = Driver.GetSkill(SkillType.Technique).SkillLevel / 100f;

		//Setting Stats
		maxSpeed = _car.maxSpeed.currValue * (CarsChampionshipConfigurations.Instance.carGrantedPerf);
		maxSpeed += _car.maxSpeed.currValue * (1f - CarsChampionshipConfigurations.Instance.carGrantedPerf) * techniqueCoef;
		
		acc = _car.acceleration.currValue * (CarsChampionshipConfigurations.Instance.carGrantedPerf);
		acc += _car.acceleration.currValue * (1f - CarsChampionshipConfigurations.Instance.carGrantedPerf) * techniqueCoef;
		
		minSpeed = _car.grip.currValue * (CarsChampionshipConfigurations.Instance.carGrantedPerf);
		minSpeed += _car.grip.currValue * (1f - CarsChampionshipConfigurations.Instance.carGrantedPerf) * techniqueCoef;
		
		float breaking = _car.breaking.currValue * (CarsChampionshipConfigurations.Instance.carGrantedPerf);
		breaking  += _car.breaking.currValue * (1f - CarsChampionshipConfigurations.Instance.carGrantedPerf) * techniqueCoef;
		// Visibility is 100 minus braking, e.g. braking 30 gives 70; it scales the curve
		// look-ahead.
		visibility = 100 - breaking;
		
		pitTime = _car.pitStopTime.currValue;

		// Baseline that _UpdateRadioOrders restores every frame before modifiers apply.
		_initialMaxSpeed = maxSpeed;
		_initialMinSpeed = minSpeed;
		_initialAcc = acc;
		_initialVisibility = visibility;
		_initialPitStopTime = pitTime;

		_totalTyreProgress = 0f;
	}

	private void Update ()
	{
		if(!SceneSingleton<RaceManagerialManager>.IsInstanced()) return;
		
		if(RaceManagerialManager.Instance.raceType == RaceType.qualify)
		{
			_UpdateQualify();
		}
		else
		{
			_UpdateRace();
		}
	}

	private void _UpdateRace()
	{
		// Truncated step count, e.g. playback 2.7 gives 2 movement steps per frame and 0.5 gives
		// none.
		int numUpdates = (int) _playbackTime;
		if(RaceManagerialManager.Instance.CurrentState == RaceState.STARTED || RaceManagerialManager.Instance.CurrentState == RaceState.ENDING) 
		{
			if(!_hasEnded)
			{
				_UpdateRadioOrders();

				if(_isOnBox)
				{
					UpdateOnBox();
				}
				else
				{
					// These modifiers run after _UpdateRadioOrders restored the baseline, so
					// effects never accumulate across frames.
					_behavior.ApplyBehavior(new DriverBehaviorInput(this));
					_powerTuning.ApplyTuning(new CarTuningInput(this));
					_aeroTuning.ApplyTuning(new CarTuningInput(this));
					_settedTyres.ApplyTyreEffect(this);
					_UpdateRaceEvents();

					for(int i = 0; i < numUpdates; i++)
					{
						UpdateBySpeed();
					}
					_settedTyres.UpdateJourney(_totalTyreProgress, MeteoEventSystem.Instance.raceWeatherCondition, _behavior);
				}
				// Lap time is only tracked once the car has crossed the line.
				if(_laps > 0)
					_currLap.SetLapTime(RaceManagerialManager.Instance.RaceTime - _time, _currSector);
			}
		}
	}

	/// <summary>
	/// Same flow as the race update without race events or the ended check; lap time is recorded
	/// only from lap 2.
	/// </summary>
	private void _UpdateQualify()
	{
		int numUpdates = (int) _playbackTime;
		if(RaceManagerialManager.Instance.CurrentState == RaceState.STARTED || RaceManagerialManager.Instance.CurrentState == RaceState.ENDING) 
		{
			_UpdateRadioOrders();

			if(_isOnBox)
			{
				UpdateOnBoxQual();
			}
			else
			{
				_behavior.ApplyBehavior(new DriverBehaviorInput(this));
				_powerTuning.ApplyTuning(new CarTuningInput(this));
				_aeroTuning.ApplyTuning(new CarTuningInput(this));
				_settedTyres.ApplyTyreEffect(this);

				for(int i = 0; i < numUpdates; i++)
				{
					UpdateBySpeedQual();
				}
				if(_laps > 1)
					_currLap.SetLapTime(RaceManagerialManager.Instance.RaceTime - _time, _currSector);
				_settedTyres.UpdateJourney(_totalTyreProgress, MeteoEventSystem.Instance.raceWeatherCondition, _behavior);
			}
		}
	}

	/// <summary>
	/// Box entrance trigger: race AI cars decide here whether to pit, then any car with isGoingBox
	/// set switches to the box spline.
	/// </summary>
	private void OnTriggerEnter(Collider coll)
	{
		if (coll.gameObject.name == "BoxEntrance")
		{
			if(!isPlayerCar && RaceManagerialManager.Instance.raceType == RaceType.race)
			{
				CheckTyresCondition();
			}
			if(isGoingBox)
				EnterOnBox ();
		}
	}

	private void CheckTyresCondition()
	{
		// Pits when wear has reached the configured threshold and the counter is below numLaps,
		// e.g. through lap 49 of 50, choosing tyres for the weather.
		if(SettedTyres.worn >= TyresConfig.Instance.WORN_UP_PERFORMANCE && 
			_laps < RaceManagerialManager.Instance.numLaps)
		{
			NextTyres = MeteoEventSystem.Instance.GetBestTyreForCondition(TeamRef);
			isGoingBox = true;
		}
	}

	private void _UpdateRadioOrders()
	{
		// Restore the baseline first so each order applies to unmodified stats.
		maxSpeed = _initialMaxSpeed;
    	minSpeed = _initialMinSpeed;
    	acc = _initialAcc;
    	visibility = _initialVisibility;
        pitTime = _initialPitStopTime;

        foreach(var key in _ros.Keys)
        {
        	ACarRadioOrder ro = _ros[key];
        	ro.StartAction(new RadioOrderInputCar(this));
        	ro.UpdateState();
        }

        // Fresh driver clone each frame before driver orders apply.
        _driver = _initialDriver.Clone();
        foreach(var key in _rosD.Keys)
        {
        	ADriverRadioOrder ro = _rosD[key];
        	ro.StartAction(new RadioOrderInputDriver(this._driver));
        	ro.UpdateState();
        }
	}

	private void _UpdateRaceEvents()
	{
		if(_raceEvents.Count > 0)
		{
			foreach(IRaceEventEffect re in _raceEvents)
			{
				// Null entries are skipped.
				if(re != null)
					re.ApplyEffect(this);
			}
		}
	}

	/// <summary>
	/// Rebuilds the driver and reapplies driver orders without advancing their state, unlike
	/// _UpdateRadioOrders.
	/// </summary>
	public void ApplyDriverRadiOrderEffect()
	{
    	_driver = _initialDriver.Clone();
        foreach(var key in _rosD.Keys)
        {
        	ADriverRadioOrder ro = _rosD[key];
        	ro.StartAction(new RadioOrderInputDriver(this.Driver));
        }
	}
	private void UpdateBySpeed()
	{
        if(_hasEnded)
            return;
		// The counter is the lap being driven, e.g. with 50 laps the car ends when it reaches 51.
		if(_laps >= RaceManagerialManager.Instance.numLaps + 1 || _laps >= _lapToEnd + 1)
		{
			EndRace ();
		}
		else
		{
			_MoveCarBySpeed();
		}
	}

	private void UpdateBySpeedQual()
	{
		// Flags the box after the requested laps plus out-lap, e.g. 1 timed lap flags at counter
		// 3, or when the session ends.
		if(_laps >= NumberOfLapQual + 2 || 
			(RaceManagerialManager.Instance.CurrentState == RaceState.ENDING && _laps <= 1) || 
			RaceManagerialManager.Instance.CurrentState == RaceState.ENDED)
		{
			isGoingBox = true;
		}
			// Movement continues either way; the car enters the box at the BoxEntrance trigger.
			_MoveCarBySpeed();
	}

	/// <summary>
	/// Braking rates are 4, 2 and 1 times acc per second, e.g. acc 10 at 0.02 s removes 0.8, 0.4 or
	/// 0.2, never below minSpeed.
	/// </summary>
	private float _HardBraking()
	{
		float currSpeed = _currentSpeed;
		currSpeed = _currentSpeed - (acc * 4) * Time.deltaTime;
		currSpeed = currSpeed < minSpeed ? minSpeed : currSpeed;
		return currSpeed;
	}

	private float _Braking()
	{
		float currSpeed = _currentSpeed;
		currSpeed = _currentSpeed - (acc * 2) * Time.deltaTime;
		currSpeed = currSpeed < minSpeed ? minSpeed : currSpeed;
		return currSpeed;
	}

	private float _Decelerate()
	{
		float currSpeed = _currentSpeed;
		currSpeed = _currentSpeed - acc * Time.deltaTime;
		currSpeed = currSpeed < minSpeed ? minSpeed : currSpeed;
		return currSpeed;
	}

	private float _Accelerate()
	{
		float currSpeed = _currentSpeed;
		currSpeed = _currentSpeed + acc * Time.deltaTime;
		currSpeed = currSpeed > maxSpeed ? maxSpeed : currSpeed;
		return currSpeed;
	}

	/// <summary>
	/// Floors keep the car moving and maxSpeed above minSpeed after modifiers.
	/// </summary>
	private void _grantMinimumPerf()
	{
		if(minSpeed < 1) minSpeed = 1;
		if(maxSpeed < minSpeed ) maxSpeed = minSpeed + 1;
		if(acc < 1 ) acc = 1;
	}

	private void _MoveCarBySpeed()
	{
		_grantMinimumPerf();

		float perc = 0;
		if(maxSpeed != 0)
			perc = _currentSpeed / maxSpeed;
		
		// Look-ahead grows with speed share and visibility, e.g. speed 100 of 100 with visibility
		// 40 checks 100*40*0.02 = 80 units ahead.
		_currentAngle = CheckCurvesForward(perc * visibility);
		
		float debugSpeed = _currentSpeed;

		// Sharper curves ahead brake harder; below 20 degrees the car accelerates.
		if(_currentAngle > 90f) 
			debugSpeed = _HardBraking();
		else if(_currentAngle > 45f)
			debugSpeed = _Braking();
		else if(_currentAngle > 20)
			debugSpeed = _Decelerate();
		else
			debugSpeed = _Accelerate();
			
		// In a battle the attacker is pinned 5 above the other car to pass, or 1 below to follow.
		if(InBagare && IsAttackingBagar)
		{
			if(MustToOvertake)
				debugSpeed = _bagarTrigger.BagareCar.CurrentSpeed + 5f;
			else
				debugSpeed = _bagarTrigger.BagareCar.CurrentSpeed - 1f;
		}
		_currentSpeed = debugSpeed;
		float dist = _currentSpeed * Time.deltaTime;
		_progress += dist;
		_totalTyreProgress += dist;

		_normalizedProgress = _progress / _currentSpline.Length;
		// Sector check runs before the lap wrap, e.g. with 3 sectors progress 1.0 closes sector 3,
		// then the CurrentLap setter resets it to 1.
		if(_normalizedProgress >= (_currSector * _sectorSlice) && _laps > 0)
			CurrentSector++;

		if (_normalizedProgress > 1.0f)
		{
			if (mode == SplineWalkerMode.Once) 
			{
				_normalizedProgress = 1.0f;
				_progress = _currentSpline.Length;
			}
			else if (mode == SplineWalkerMode.Loop) 
			{
				_normalizedProgress -= 1.0f;
				_progress -= _currentSpline.Length;
				// The lap setter handles timing, best lap and the start event.
				CurrentLap++;
			}
			else 
			{
				_normalizedProgress = 2.0f - _normalizedProgress;
			}
		}

		Vector3 p = _currentSpline.GetMappedPoint(_normalizedProgress, Vector3.up * FIXED_HEIGHT_POINT); 
		_SetPosition(p);
		_trackProgress = _progress;
	}

	private void UpdateOnBox()
	{
		if(_isOnBox)
		{
			if(!_isStop)
				_currentSpeed = BOX_SPEED;
			else
				_currentSpeed = 0f;
			// One step scaled by playback time, rather than the stepped loop used on track.
			_progress = _progress + _currentSpeed * Time.deltaTime * _playbackTime;	
			_normalizedProgress = _progress / _currentSpline.Length; 
			if (_normalizedProgress > 1.0f) 
			{
				if (mode == SplineWalkerMode.Once) 
				{
					_normalizedProgress = 1.0f;
					ExitFromBox();
				} 
				else if (mode == SplineWalkerMode.Loop) 
				{
					_normalizedProgress -= 1.0f;
				} 
				else 
				{
					_normalizedProgress = 2.0f - _progress;
					ExitFromBox();
				}
			}
			else if(_normalizedProgress >= _boxPosition && !_isStop && !_isExitingFromBox)
			{
				// The coroutine sets _isStop before its first yield, so it is not started again
				// next frame.
				StartCoroutine(WaitOnBox());
			}

			Vector3 p = _currentSpline.GetMappedPoint(_normalizedProgress, Vector3.up * FIXED_HEIGHT_POINT); 
			_SetPosition(p);
		}
	}

	private void UpdateOnBoxQual()
	{
		if(_isOnBox)
		{
			if(!_isStop)
			{
				_currentSpeed = BOX_SPEED;
			}else{
				_currentSpeed = 0f;
				if(!isPlayerCar)
				{
					if(_qualPitExitTime == 0)
	                	_qualPitExitTime = UnityEngine.Random.Range(RaceManagerialManager.Instance.QualyTime - BOX_SPEED, 90f);
					_EvaluateQualExit();
				}
			}

			_progress = _progress + _currentSpeed * Time.deltaTime * _playbackTime;	
			_normalizedProgress = _progress / _currentSpline.Length; 
			if (_normalizedProgress > 1.0f) 
			{
				if (mode == SplineWalkerMode.Once) 
				{
					_normalizedProgress = 1.0f;
					ExitFromBox();
				} 
				else if (mode == SplineWalkerMode.Loop) 
				{
					_normalizedProgress -= 1.0f;
				} 
				else 
				{
					_normalizedProgress = 2.0f - _progress;
					ExitFromBox();
				}
			}
			else if(_normalizedProgress >= _boxPosition && !_isStop && !_isExitingFromBox)
			{
				// Reaching the box position stops the car and clears the lap counter and timing
				// for the next run.
				_isStop = true;
				_laps = 0;
				_currLap = new CarLap ();
			}

			Vector3 p = _currentSpline.GetMappedPoint(_normalizedProgress, Vector3.up * FIXED_HEIGHT_POINT); 
			_SetPosition(p);
		}
	}

	private void _EvaluateQualExit()
	{
		if(RaceManagerialManager.Instance.CurrentState == RaceState.STARTED &&
			RaceManagerialManager.Instance.QualyTime <= _qualPitExitTime &&
			RaceManagerialManager.Instance.QualyTime > 90f)
		{
			// Zero makes the next stop draw a new threshold.
			_qualPitExitTime = 0f;
			SettedTyres = MeteoEventSystem.Instance.GetBestTyreForCondition(TeamRef);
			// Integer Random.Range excludes the maximum, so the run is 1 or 2 laps.
			SendOutOfBox (UnityEngine.Random.Range(1, 3));
		}
	}

	private void _SetPosition (Vector3 position)
	{
		// Faces the marker along its movement; with no movement it resets to identity rotation.
		Vector3 diff = position - transform.localPosition;
		transform.localPosition = position;
		diff.Normalize ();
		if(diff != Vector3.zero)
			transform.localRotation = Quaternion.LookRotation (diff.normalized);
		else
			transform.localRotation = Quaternion.Euler (Vector3.zero);
			
		if(SceneSingleton<Circuit>.Instance.IsTopDown)
			transform.localRotation *= Quaternion.Euler(new Vector3(90f, 0f, 0f));
	}

	private float CheckCurvesForward (float steps)
	{
		// Looks ahead by speed times steps times frame time, wrapping by walker mode; the result
		// is the angle between the two tangents.
		float prog = (_currentSpeed * steps * Time.deltaTime + _progress) / _currentSpline.Length;
		if (prog > 1.0f)
		{
			if (mode == SplineWalkerMode.Once) 
			{
				prog = 1.0f;
			}
			else if (mode == SplineWalkerMode.Loop) 
			{
				prog -= 1.0f;
			}
			else 
			{
				prog = 2.0f - prog;
			}
		}

		Vector3 currDirection = _currentSpline.GetMappedDirection(_normalizedProgress);
		Vector3 nextDirection = _currentSpline.GetMappedDirection(prog);

		float angle = Vector3.Angle(currDirection, nextDirection);
		return angle;
	}

	private void EnterOnBox ()
	{
		// Switches to the box spline in Once mode, so reaching its end triggers ExitFromBox, and
		// counts the pit stop.
		_isOnBox = true;
		isGoingBox = false;
		_isExitingFromBox = false;
		_isStop = false;
		_progress = 0f;
		_normalizedProgress = 0f;
		_currentSpline = splineBox;
		mode = SplineWalkerMode.Once;
		_pitNum++;
	}

	private void ExitFromBox ()
	{
		_isOnBox = false;
		_currentSpline = splineTrack;
		// Rejoins the track at the circuit's exit point in Loop mode; if the pit lane crosses the
		// start line the lap is counted here.
		_trackProgress = _progress = SceneSingleton<Circuit>.Instance.exitBoxProgress;
		_normalizedProgress = _progress/_currentSpline.Length;
		mode = SplineWalkerMode.Loop;
		_isStop = false;
		_isExitingFromBox = false;
		if(SceneSingleton<Circuit>.Instance.boxWrapStart)
			CurrentLap++;
	}

	private IEnumerator WaitOnBox ()
	{
        _isStop = true;
        // Waits pitTime scaled by playback, e.g. 3 at playback 2 takes about 1.5 real seconds.
        float start = 0f;
        while(start <= pitTime) 
        {
            start += Time.deltaTime * _playbackTime;
            yield return null;
        }

		// Fits the chosen tyres, or restarts the current ones when none were chosen.
		if(NextTyres != null)
        {
            SettedTyres = NextTyres;
			NextTyres = null;
		}
		else
		{
			SettedTyres.StartToUse(MeteoEventSystem.Instance.raceWeatherCondition);
		}
		
		_isStop = false;
		_isExitingFromBox = true;
		_totalTyreProgress = 0f;
		_trackProgress = (SceneSingleton<Circuit>.Instance.Box.Length / 2) * _currentSpline.transform.localScale.x;
	}
}
