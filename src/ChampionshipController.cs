/*
 * Holds the state of the current championship: its ID, the index of the next track, the season-end
 * and reward flags, and the constructors and drivers standings. This state is persisted as JSON
 * under the path "ChampionshipState". Setting championShipID looks up a ChampInfo from ChampsData
 * and loads its circuits, and most properties read straight from that info. Calendar helpers map
 * turn numbers to months of a twelve-month year in which the preseason months come before the
 * season. Race results go through UpdateDriverPointsPosition, which turns a finishing position
 * into points from a config file read in InitInstance. The standings are sorted again each time
 * they are read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PrineFen;
using PrineFen.Circuit;
using PrineFen.TeamMembers;
using PrineFen.Teams;
using IxvoZo;
using Persistance;
using UnityEngine;

public class ChampionshipController : InstantiatedSingleton<ChampionshipController>, PersistanceJSONInterface {

	/// <summary>
	/// Serialized ID of the active championship; null when none is selected.
	/// </summary>
	[SerializeField] protected string currChampionShipID;

	private string _lastChampionshipIdWin;
	private int _nextTrackInd;
	/// <summary>
	/// -1 means no track reward has been recorded; compared against _nextTrackInd by
	/// HasRewardForCurrentTrack.
	/// </summary>
	private int _lastTrackIndReward = -1;

	[HideInInspector]
	public List<TeamRank> rankConstructors;
	[HideInInspector]
	public List<DriverRank> rankDrivers;
	//store the points for each driver position in the final race rank
	private int [] _points;
	//stores the reward multipliers for each position
	private float[] _rewardMultiplier;
	/// <summary>
	/// Per-position hard-currency rewards and the reputation ceiling, both filled by
	/// _LoadPointsRewardsConfig.
	/// </summary>
	private int[] _hcReward;
	private int _maxReputation;

	private bool _isSeasonEnded = false;

	private bool _rewardsOnCurrentChampionship = false;

	#region Properties
	/// <summary>
	/// Clear sets this to null, after which only tier guards against it; the other info-backed
	/// properties dereference it directly.
	/// </summary>
	protected ChampInfo info = new ChampInfo();

	public string championShipID {
		get {
			return currChampionShipID;
		}
		set {
			//set to null to reset the local state
			ResetState();

			if (value != null) {
				// When no championship matches, info becomes null and the stored ID keeps its
				// previous value.
				info = ChampsData.Instance.GetChampionshipInfoWithID (value);
				if (info != null) {
					currChampionShipID = value;
					info.LoadCircuit ();
				}
			} else {
				currChampionShipID = null;
			}
		}
	}

	public string LastChampionshipIdWin {
		get {
			return _lastChampionshipIdWin;
		}
	}

	public void SetCurrentChampionshipWin() {
		_lastChampionshipIdWin = championShipID;
	}

	public void ResetCurrentChampionshipWin() {
		_lastChampionshipIdWin = null;
	}

	public TypeChampionship type {
		get {
			return info.type;
		}
	}

	public int tier {
		get {
			if( info == null)
				return 1;
			return info.tier;
		}
	}

	public string description {
		get {
			return info.description;
		}
	}

	public int numTeams {
		get {
			return info.numTeams;
		}
	}

	public string championShipName {
		get {
			return info.name;
		}
	}

	public int numMonths {
		get {
			return info.months;
		}
	}

	public int numRaces {
		get {
			return info.numRaces;
		}
	}

	public int turnsForMonth {
		get {
			// Integer division drops any remainder, e.g. 7 races × 5 turns over 6 months gives 35
			// / 6 = 5 turns per month.
			return (info.numRaces * info.turnsForRace) / info.months;
		}
	}

	public int raceReward {
		get {
			return info.reward;
		}
	}

	//the total number of turns = pre-season + season
	public int totalNumTurns {
		get {
			return numTurnsPreseason + numTurnsSeason;
		}
	}

	public int numTurnsPreseason {
		get {
			//total months
			int totalMonths = 12;

			//num turns = totalmonths - season months x turns for each month
			return turnsForMonth * (totalMonths - info.months);
		}
	}

	public int numTurnsSeason {
		get {
			return info.numRaces * info.turnsForRace;
		}
	}

	public int numTurnsToEndMonth {
		get {
			// Turns are numbered from 1; with 10 turns per month at turn 23, (22 % 10) = 2, so 10
			// − 2 − 1 = 7 turns remain after this one.
			return turnsForMonth - ((TurnController.Instance.currTurn.numTurn -1) % turnsForMonth) - 1;
		}
	}

	public bool IsEssential {
		get {
			return info.essential;
		}
	}

	public int Round {
		get {
			return info.round;
		}
	}

	public string NextTrack {
		get {
			return info.tracks [_nextTrackInd];
		}
	}

	public int NextTrackLaps {
		get {
			// Falls back to 10 laps when tracksLaps has no entry for this index.
			if (info.tracksLaps.Length > _nextTrackInd)
				return info.tracksLaps [_nextTrackInd];
			return 10;
		}
	}

	public bool IsFirstTrack {
		get {
			// Reset leaves the index at 0, and the first ToNextTrack call moves it to 1, which
			// this treats as the first track.
			return _nextTrackInd == 1;
		}
	}

	public CircuitInfo NextCircuit {
		get {
			return info.Circuits [_nextTrackInd];
		}
	}

	public List<CircuitInfo> CircuitsList {
		get {
			return info.Circuits;
		}
	}
		
	#endregion

	public void SetCurrentTrackReward() {
		_lastTrackIndReward = _nextTrackInd;
	}

	public bool HasRewardForCurrentTrack() {
		// True once SetCurrentTrackReward has recorded this index or a later one.
		return _lastTrackIndReward >= _nextTrackInd;
	}

	public int GetMonthForTurn(int turn)
	{
		// Ceiling division maps turns to months, e.g. turn 25 at 10 turns per month gives month 3;
		// results are clamped to the range 1..13.
		int month = Mathf.CeilToInt((float)turn / (float)turnsForMonth);

		//adjust calculations
		if (month <= 0) {
			return 1;
		} else if (month > 13) {
			return 13;
		}

		return month;
	}

	public int GetMonthForRound(int round) {
		//preseason months = 12 - info.months  * turns for month
		int preMonths = (12 - info.months) * turnsForMonth;
		//turns for race = round * turns for race
		int monthNum = round * info.turnsForRace;

		return GetMonthForTurn (preMonths + monthNum);
	}

	public string GetMonthStringForTurn(int turn, bool abb = false)
	{
		//turns beyond end of preseason = season
		if (turn > totalNumTurns)
			turn = totalNumTurns;
		
		if(abb)
			return CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName (GetMonthForTurn(turn));

		return CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(GetMonthForTurn(turn));
	}

	public string GetMonthStringRace(int round) {
		return CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(GetMonthForRound(round));
	}


	// Use this for initialization
	public void InitInstance(bool save = true) {
		// Saves only when Load finds nothing, a championship is set, and the caller asks for it.
		if (!this.Load () && championShipID != null && save) {
			this.Save ();
		}

		// Must run before any call to GetRacePoints, GetRaceSCReward, GetRaceHCReward or
		// GetGainedReputation, because those read the arrays it fills.
		_LoadPointsRewardsConfig ();

		// Keeps the MarketEngineers turn event repeatable; Clear does the same.
		TurnEventAction ep = TurnEventAction.GetInstance<MarketEngineersAction>("MarketEngineers");
		ep.isRepetable = true;

		if (championShipID != null) {
			info = ChampsData.Instance.GetChampionshipInfoWithID (championShipID);
			info.LoadCircuit();
		}
	}

	public bool ToNextTrack() {
		//get the next track
		_nextTrackInd++;

		//end of season!
		if (_nextTrackInd > info.tracks.Length-1) {
			// E.g. with 5 tracks, advancing from index 4 gives 5, which is pulled back to 4 while
			// the season is flagged as ended.
			_nextTrackInd = info.tracks.Length - 1;
			_isSeasonEnded = true;
			return true;
		} else {
			_isSeasonEnded = false;
			return false;
		}
	}

	public bool IsSeasonEnded {
		get {
			return _isSeasonEnded;
		}
	}

	public bool UserHasWinConstructor {
		get {
			// GetUserRankConstructor returns 1 for the leader and 0 when the user's team is not in
			// the standings.
			return GetUserRankConstructor () == 1;
		}
	}

	public bool HasRewardOnCurrentChampionship {
		get {
			return _rewardsOnCurrentChampionship;
		}
		set {
			_rewardsOnCurrentChampionship = value;
			// Each change to the flag is persisted immediately.
			this.Save ();
		}
	}

	//for intantiated singleton
	protected override void Awake ()
	{
		InitInstance ();
	}

	protected void ResetState () {
	}

	/// <summary>
	/// Drops the championship itself and the win record. Unlike ResetChampionship, it leaves the
	/// reward flag and the turn system untouched. It then deletes or re-saves the persisted state.
	/// </summary>
	public void Clear(bool delete = false) {
		info = null;
		currChampionShipID = null;
		_isSeasonEnded = false;
		_nextTrackInd = 0;
		_lastTrackIndReward = -1;
		rankConstructors = new List<TeamRank>();
		rankDrivers = new List<DriverRank>();

		_lastChampionshipIdWin = null;

		TurnEventAction ep = TurnEventAction.GetInstance<MarketEngineersAction>("MarketEngineers");
		ep.isRepetable = true;

		if (delete) {
			this.Delete ();
		} else {
			this.Save ();
		}
	}

	#region championship that user accesses in the main championship system
	public int GetRacePoints(int position) {
		// Positions are 1-based; a position outside the points table scores 0.
		if (position > 0 && position <= _points.Length) {
			return _points [position - 1];
		}
		return 0;
	}

	/// <summary>
	/// Keeps the current championship and its info but clears the standings, track progress and
	/// flags. It also resets the turn system and the user's no-pay counter, and it does not save.
	/// </summary>
	public void ResetChampionship() {
		rankConstructors = new List<TeamRank>();
		rankDrivers = new List<DriverRank>();
		_nextTrackInd = 0;
		_lastTrackIndReward = -1;
		_isSeasonEnded = false;
		_rewardsOnCurrentChampionship = false;
		_lastChampionshipIdWin = null;
		TurnController.Instance.ResetTurnSystem ();

		UserState.Instance.ResetNoPayCounter ();
	}

	public void AddNewTeamToRank(TeamRank tr) {
		if (rankConstructors == null) {
			rankConstructors = new List<TeamRank> ();
		}
		if (rankDrivers == null) {
			rankDrivers = new List<DriverRank> ();
		}
		rankConstructors.Add (tr);
		// Starting positions continue after the drivers already listed, e.g. with 4 drivers
		// present the new ones get 5 and 6; a null driver slot is skipped.
		int s = rankDrivers.Count + 1;
		if (tr.team.FirstDriver != null) {
			rankDrivers.Add (new DriverRank (tr.team.FirstDriver, tr.team.Name, tr.team.Id, s, 0));
			s++;
		}
		if (tr.team.SecondDriver != null) {
			rankDrivers.Add (new DriverRank (tr.team.SecondDriver, tr.team.Name, tr.team.Id, s, 0));
		}
	}

	public ITeam GetDriverTeam(IDriver d) {
		return null;
	}

	public ITeam GetTeamById(string id) {
		TeamRank teamRank = rankConstructors.Find (tr => tr.team.Id == id);
		if (teamRank != null) {
			return teamRank.team;
		}
		return null;
	}

	public void AddPointsToDriver(ITeam t, IDriver d, int points, int pos) {
		// A driver missing from the standings is appended under team t with zero points and the
		// next position.
		DriverRank dd = rankDrivers.Find (dr => dr.driver.Id == d.Id);
		if (dd == null) {
			dd = new DriverRank (d, t.Name, t.Id, rankDrivers.Count + 1, 0);
			rankDrivers.Add (dd);
		}

		dd.points += points;

		// The team is found through the driver rank's teamId, so a driver already listed credits
		// the team recorded for them, not necessarily t.
		TeamRank teamRank = rankConstructors.Find (tr => tr.team.Id == dd.teamId);
		teamRank.points += points;

		//position of the driver
		if (pos <= 3) {
			if (pos == 1) {
				teamRank.numFirst++;
			}
			if (pos == 2) {
				teamRank.numSecond++;
			}
			if (pos == 3) {
				teamRank.numThird++;
			}
		}
	}

	public void UpdateDriverPointsPosition(ITeam t, IDriver d, int pos)
	{
		int points = GetRacePoints(pos);
		AddPointsToDriver(t, d, points, pos);
	}

	//order the constructor rank
	private void _OrderRankConstructors() {
		// Sorts descending by points, then by first, second and third places, and finally by team
		// ID in reverse string order.
		rankConstructors.Sort (delegate(TeamRank x, TeamRank y) {
			if (y.points == x.points) {
				if (x.numFirst == y.numFirst) {
					if (x.numSecond == y.numSecond) {
						if (x.numThird == y.numThird) {
							return y.team.Id.CompareTo (x.team.Id);
						} else {
							return y.numThird.CompareTo (x.numThird);
						}
					} else {
						return y.numSecond.CompareTo (x.numSecond);
					}
				} else {
					return y.numFirst.CompareTo (x.numFirst);
				}
			}
			return y.points.CompareTo (x.points);
		});
	}

	//Order the driver rank
	private void _OrderRankDrivers() {
		// Sorts descending by points; ties fall back to reverse order of driver ID.
		rankDrivers.Sort (delegate(DriverRank x, DriverRank y) {
			if (y.points == x.points) {
				//in case of draw, sort by driver ID
				return y.driver.Id.CompareTo (x.driver.Id);
			}

			return y.points.CompareTo (x.points);
		});
	}

	//return the rank in order for constructors
	public List<TeamRank> GetRankConstructors() {
		// Sorts in place and returns the live list, so changes made by callers alter the stored
		// standings.
		_OrderRankConstructors ();
		return rankConstructors;
	}

	public List<DriverRank> GetRankDrivers() {
		_OrderRankDrivers ();
		return rankDrivers;
	}

	//get the rank for the user
	public int GetUserRankConstructor() {
		_OrderRankConstructors ();

		int ind = rankConstructors.FindIndex (t => t.team.Id == UserState.Instance.CurrentUser.Team.Id);
		return ind + 1;
	}
		
	public int GetGainedReputation(int pos, int count, RewardAndObjectiveType type) {
		int rep = 0;

		switch (type) {
		case RewardAndObjectiveType.Race:
			rep = (int)(_maxReputation * _GetReputationMultiplier (pos, count));
			break;
		case RewardAndObjectiveType.DriversChampionship:
			rep = (int)(_maxReputation * _GetReputationMultiplier (pos, count));
			break;
		default:
			break;
		}


		return rep;
	}

	public int GetRaceSCReward(int position) {
		// The result is truncated, e.g. a reward of 1000 with a 0.75 multiplier gives 750; a
		// position outside the table gives 0.
		return (int)((float)raceReward * _GetRaceRewardMultiplier (position));
	}

	public int GetRaceHCReward(int position) {
		if (position > 0 && position <= _hcReward.Length) {
			return _hcReward [position - 1];
		}

		return 0;
	}

	public int GetChampionshipReward(ITeam team, int pos) {
		// Only the winner earns a prize, equal to twice the championship's race reward.
		if (pos == 1) {
			return info.reward * 2;
		}

		return 0;
	}

	public void IncreaseNumChampionships(ITeam team) {
		team.IncreaseNumChamiponships ();
	}

	public void IncreaseNumRaces(ITeam team) {
		team.IncreaseNumRaces ();
	}

	private float _GetRaceRewardMultiplier(int position) {
		if (position > 0 && position <= _rewardMultiplier.Length) {
			return _rewardMultiplier [position - 1];
		}

		return 0.0f;
	}

	/// <summary>
	/// The multiplier falls linearly from 1 for first place to −1 for last; with 5 entries,
	/// position 3 gives 0 and position 5 gives −1, so the lower half loses reputation.
	/// </summary>
	private float _GetReputationMultiplier(int position, int count) {
		return (-2.0f / (count - 1)) * (position-1) + 1.0f;
	}

	#endregion

	//load points and reward multipliers based on position on the race
	private void _LoadPointsRewardsConfig() {
		// Only the first object in the "data" array is read. Each field is a semicolon-separated
		// list in which index 0 is position 1, e.g. "25;18;15" makes GetRacePoints(2) return 18.
		var obj = Resources.Load<TextAsset>("Configuration/RaceAndRewardsData"); 
		Dictionary<string, object> data = IPMiniJSON.Json.Deserialize(obj.text) as Dictionary<string, object>;

		List<object> l = data ["data"] as List<object>;

		Dictionary<string, object> d = l [0] as Dictionary<string, object>;

		//get points
		string[] pointsStr = Convert.ToString(d ["_points"]).Split(';');
		_points = new int[pointsStr.Length];
		for (int i = 0; i < pointsStr.Length; i++) {
			_points [i] = Convert.ToInt32 (pointsStr [i]);
		}

		//for each the reward multiplier
		string[] rMultStr = Convert.ToString(d ["_rewardMultiplier"]).Split(';');
		_rewardMultiplier = new float[rMultStr.Length];
		for (int i = 0; i < rMultStr.Length; i++) {
			// Parsed with Utils.floatSeparator as the format provider, so decimals read the same
			// under any current culture.
			_rewardMultiplier [i] = Convert.ToSingle (rMultStr [i], Utils.floatSeparator);
		}

		//hc reward
		string[] hcRewardStr = Convert.ToString(d ["_hcRewards"]).Split(';');
		_hcReward = new int[hcRewardStr.Length];
		for (int i = 0; i < hcRewardStr.Length; i++) {
			_hcReward [i] = Convert.ToInt32 (hcRewardStr [i]);
		}

		//max reputation
		_maxReputation = Convert.ToInt32(d ["_maxReputation"]);
	}

	#region serialization
	public string GetPathID() {
		// Fixed key under which the persisted championship state is stored.
		return "ChampionshipState";
	}

	public void SetPathID(string id) {
		throw new Exception ("method not implemented!");
	}

	public string GetJSONString() {
		Dictionary<string, object> dictInstance = new Dictionary<string, object> ();
		dictInstance.Add ("currChampionShipID", currChampionShipID);
		dictInstance.Add ("nextTrackInd", _nextTrackInd);
		dictInstance.Add ("lastTrackIndReward", _lastTrackIndReward);
		// The key spelling must match the one read in DeserializeJSON.
		dictInstance.Add ("isSeasonEneded", _isSeasonEnded);
		dictInstance.Add ("rewardsOnCurrentChampionship", _rewardsOnCurrentChampionship);

		List<string> serTeams = new List<string>();
		if (rankConstructors != null && rankConstructors.Count > 0) {
			foreach (TeamRank t in rankConstructors) {
				serTeams.Add (t.SerializedData);
			}
		}
		dictInstance.Add ("rankConstructors", serTeams);
		//write rank drivers
		List<string> serDrivers = new List<string>();
		if (rankDrivers != null && rankDrivers.Count > 0) {
			foreach (DriverRank d in rankDrivers) {
				serDrivers.Add (d.SerializedData);
			}
		}
		dictInstance.Add ("rankDrivers", serDrivers);
		return IPMiniJSON.Json.Serialize (dictInstance);
	}

	public void DeserializeJSON(string jsonString) {
		Dictionary<string, object> dictInstance = IPMiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;

		// Assigns through the setter, so the ChampInfo is looked up and its circuits are loaded as
		// part of deserializing.
		championShipID = Convert.ToString(dictInstance["currChampionShipID"]);
		_nextTrackInd = Convert.ToInt32(dictInstance["nextTrackInd"]);
		_isSeasonEnded = Convert.ToBoolean(dictInstance["isSeasonEneded"]);
		// These keys are optional, so state saved without them still loads with default values.
		if (dictInstance.ContainsKey ("lastTrackIndReward")) {
			_lastTrackIndReward = Convert.ToInt32(dictInstance ["lastTrackIndReward"]);
		} else {
			_lastTrackIndReward = -1;
		}

		if (dictInstance.ContainsKey ("rewardsOnCurrentChampionship")) {
			_rewardsOnCurrentChampionship = Convert.ToBoolean(dictInstance ["rewardsOnCurrentChampionship"]);
		} else {
			_rewardsOnCurrentChampionship = false;
		}

		//constructor rank
		List<object> serTr = dictInstance ["rankConstructors"] as List<System.Object>;
		// Standings are rebuilt in their saved order from each entry's serialized string.
		rankConstructors = new List<TeamRank> ();
		foreach (object t in serTr) {
			rankConstructors.Add (new TeamRank (Convert.ToString (t)));
		}

		//drivers rank
		List<object> serDr = dictInstance ["rankDrivers"] as List<System.Object>;
		rankDrivers = new List<DriverRank> ();
		foreach (object t in serDr) {
			rankDrivers.Add (new DriverRank (Convert.ToString (t)));
		}
	}
	#endregion
}
