/*
 * Holds the player's profile and inventory and converts it to and from a dictionary for
 * persistence: names, hard currency, team, owned radio orders, three four-slot presets with a
 * selected index, onboarding flags and won championships. Owned orders live in _radioOrders, and
 * preset slots reference order objects. On save, presets are stored as id arrays; on load,
 * FromDictionary rebuilds the owned list first and then resolves each id against it. AddRadioOrder
 * merges quantities of an owned order by id. Clone round-trips through SerializedData, so the copy
 * gets freshly built team and radio order objects.
 */
using UnityEngine;
using System.Collections.Generic;
using PrineFen.Teams;
using PrineFen.TeamMembers;

public class User : JsonSerializableModel, System.ICloneable {

	private string _name;
	private string _surname;
	private string _nickname;
	private int _hardCurrency;
	private string _lastEssentialChamp;
	private string _currChamp;

	private bool _firstlaunch = true;
	private bool _tutorialactive = true;

	private List<ARadioOrder> _radioOrders;

	/// <summary>
	/// Each preset has exactly four slots; a null slot is empty.
	/// </summary>
	private ARadioOrder[]  _presetRO01 = new ARadioOrder[4];
	private ARadioOrder[]  _presetRO02 = new ARadioOrder[4];
	private ARadioOrder[]  _presetRO03 = new ARadioOrder[4];
	/// <summary>
	/// 1-based, kept within 1..3 by the SelectedPresetInd setter.
	/// </summary>
	private int _selectedPresetInd = 1;

	private ITeam _team;

	// campionati vinti dall'utente
	private List<string> _championshipWin = new List<string>();
	
	public User (string serializedData = null)
	{
		_radioOrders = new List<ARadioOrder> ();
		_presetRO01 = new ARadioOrder[4]; 
		_presetRO02 = new ARadioOrder[4]; 
		_presetRO03 = new ARadioOrder[4]; 

		_hardCurrency = 50;
		_name = "Name";
		_surname = "Surname";
		_nickname = "Nickname";
		_team = null;
		_tutorialactive = true;
		_firstlaunch = true;
		_championshipWin = new List<string>();

		// Serialized data, when given, replaces the defaults set above.
		if (!string.IsNullOrEmpty(serializedData)) {
			FromSerializedData(serializedData);
		}
	}

	public string Name {
		get {
			return _name;
		}
		set {
			_name = value;
		}
	}

	public string Surname {
		get {
			return _surname;
		}
		set {
			_surname = value;
		}
	}

	public string Nickname {
		get {
			return _nickname;
		}
		set {
			_nickname = value;
		}
	}

	public int HardCurrency {
		get {
			return _hardCurrency;
		}
	}

	public bool FirstLaunch {
		get {
			return _firstlaunch;
		}
		set {
			_firstlaunch = value;
		}
	}

	public bool TutorialActive {
		get {
			return _tutorialactive;
		}
		set {
			_tutorialactive = value;
		}
	}

	public string LastEssentialChamp {
		get {
			return _lastEssentialChamp;
		}
	}
	
	public string CurrChamp {
		get {
			return _currChamp;
		}
	}

	public List<ARadioOrder> RadioOrders {
		get {
			return  _radioOrders;
		}
	}

	/// <summary>
	/// Returns the live array, so a caller's edits change this user's preset directly; any id
	/// outside 1..3 gives null.
	/// </summary>
	public ARadioOrder[]  PresetRadioOrders (int idPreset) {
		switch(idPreset) {
			case 1:
				return  _presetRO01;
			case 2:
				return  _presetRO02;
			case 3:
				return  _presetRO03;
			default:
				return null ;
		}
	}

	public int SelectedPresetInd {
		get {
			return _selectedPresetInd;
		}
		set {
			// An out-of-range value such as 0 or 4 falls back to 1, so CurrentPreset never returns
			// null.
			if (value >= 1 && value <= 3) {
				_selectedPresetInd = value;
			} else {
				_selectedPresetInd = 1;
			}
		}
	}

	public ARadioOrder[] CurrentPreset {
		get {
			return PresetRadioOrders(_selectedPresetInd);
		}
	}

	public ITeam Team {
		get {
			return _team;
		}
	}

	public bool AddChampionshipWin (string cid) {
		if (!_championshipWin.Contains (cid)) {
			_championshipWin.Add (cid);
			return true;
		}
		return false;
	}

	public bool HasWinChampionship (string cid) {
		return ! (_championshipWin.FindIndex (delegate (string c)
		                                      {
			return c == cid;
		}) == -1);
	}
	
	public ARadioOrder AddRadioOrder (ARadioOrder ro) {
		ARadioOrder tmpRO = _radioOrders.Find (delegate (ARadioOrder c) {
			return c.Id == ro.Id;
		});
		
		// A new id stores the passed object itself; a known id adds the passed PurchaseQuantity to
		// the owned object. The return value is null for a new order and the existing owned
		// instance otherwise.
		if  (tmpRO == null) {
			_radioOrders.Add (ro);
		} else {
			tmpRO.AddQuantity(ro.PurchaseQuantity);
		}
		return tmpRO;
	}

	public void SetFirstPresets () {
		// Needs at least four owned orders; the same four objects go into all three presets, so a
		// quantity change made through one preset shows in all of them.
		for (int i = 0; i < 4; i++) {
			_presetRO01[i] = _radioOrders[i];
			_presetRO02[i] = _radioOrders[i];
			_presetRO03[i] = _radioOrders[i];
		}
	}
	
	public bool AddRadioOrderToPreset (ARadioOrder ro) {
		// controllo le prime cose libere della lista principale di preset
		for (int i = 0; i < _presetRO01.Length; i++) {
			if (_presetRO01[i] == null) {
				_presetRO01[i] = ro;
				return true;
			}
		}
		for (int i = 0; i < _presetRO02.Length; i++) {
			if (_presetRO02[i] == null) {
				_presetRO02[i] = ro;
				return true;
			}
		}
		for (int i = 0; i < _presetRO03.Length; i++) {
			if (_presetRO03[i] == null) {
				_presetRO03[i] = ro;
				return true;
			}
		}
		
		return false;
	}

	public bool AddQuantitytoROinPreset (string id, int quantity) {
		// aggiungo la quantita al ro corretto
		
		for (int i = 0; i < _presetRO01.Length; i++) {
			if (_presetRO01[i].Id == id) {
				_presetRO01[i].AddQuantity(quantity);
				return true;
			}
		}
		for (int i = 0; i < _presetRO02.Length; i++) {
			if (_presetRO02[i].Id == id) {
				_presetRO02[i].AddQuantity(quantity);
				return true;
			}
		}
		for (int i = 0; i < _presetRO03.Length; i++) {
			if (_presetRO03[i].Id == id) {
				_presetRO03[i].AddQuantity(quantity);
				return true;
			}
		}
		return false;
	}
	
	public void SetROtoPresetPosition (ARadioOrder data, int position, int preset) {
		string idrmd = data.Id;
		bool contains = false;
		// Preset numbers other than 1..3 leave everything unchanged.
		switch (preset) {
			case 1:
				contains = false;
				// If the order is already in this preset at slot i, it swaps with the occupant of
				// position: with A,B,C,D, placing C at 0 gives C,B,A,D. Otherwise the occupant of
				// position is replaced. Position must be 0..3.
				for (int i = 0; i < _presetRO01.Length; i++) {
					if (_presetRO01[i] != null && idrmd == _presetRO01[i].Id) { 
						ARadioOrder exRO = _presetRO01[position];
						_presetRO01[position] = data;
						_presetRO01[i] = exRO;
						contains = true;
					}
				}
				if (!contains) {
					_presetRO01[position] = data;
				}
				break;
			case 2:
				contains = false;
				for (int i = 0; i < _presetRO02.Length; i++) {
					if (_presetRO02[i] != null && idrmd == _presetRO02[i].Id) {
						ARadioOrder exRO = _presetRO02[position];
						_presetRO02[position] = data;
						_presetRO02[i] = exRO;
						contains = true;
					}
				}
				if (!contains) {
					_presetRO02[position] = data;
				}
				break;
			case 3:
				contains = false;
				for (int i = 0; i < _presetRO03.Length; i++) {
					if (_presetRO03[i] != null && idrmd == _presetRO03[i].Id) {
						ARadioOrder exRO = _presetRO03[position];
						_presetRO03[position] = data;
						_presetRO03[i] = exRO;
						contains = true;
					}
				}
				if (!contains) {
					_presetRO03[position] = data;
				}
				break;
		}
	}

	public void setLastEssentialChamp(string id) {
		_lastEssentialChamp = id;
	}

	public void setCurrChamp(string id) {
		_currChamp = id;
	}

	public ARadioOrder GetRadioOrder (string id) {
		ARadioOrder pilot = _radioOrders.Find (delegate (ARadioOrder c) {
			return c.Id == id;
		});
		if (pilot != null) {
			return pilot;
		}
		return null;
	}
	
	public T GetRadioOrder<T> (string id) where T : ARadioOrder {
		ARadioOrder pilot = _radioOrders.Find (delegate (ARadioOrder c) {
			return c.Id == id;
		});
		if (pilot != null) {
			// Throws InvalidCastException when the stored order is not a T.
			return (T) pilot;
		}
		return null;
	}

	public bool HasRadioOrder (string id) {
		return (GetRadioOrder(id) != null);
	}

	public void SetTeam (ITeam t) {
		_team = t;
	}

	public bool HasTeam () {
		// A team with a null or empty Id counts as no team.
		return (Team != null && !string.IsNullOrEmpty(Team.Id));
	}

	
	public int AddHardCurrency (int hc) {
		_hardCurrency += hc;

		// Clamps at zero: 30 plus -50 leaves 0, which is returned.
		if (_hardCurrency <= 0) {
			_hardCurrency = 0;
		}
		
		return _hardCurrency;
	}
	
	public int AddSoftCurrency (int sc) {		
		// Soft currency lives on the team, so a team must be set or this throws
		// NullReferenceException.
		return Team.AddSoftCurrency (sc);
	}

	public override Dictionary<string, object> ToDictionary () {
		Dictionary<string, object> dictionary = new Dictionary<string, object> ();
		dictionary.Add ("_name", Name);
		dictionary.Add ("_surname", Surname);
		dictionary.Add ("_nickname", Nickname);
		dictionary.Add ("_hardCurrency", HardCurrency);
		// The team is nested as its own serialized string, empty when there is none, which
		// FromDictionary turns back into null.
		dictionary.Add ("_team", (_team != null ? _team.SerializedData : string.Empty));
		dictionary.Add ("_selectedPresetInd", _selectedPresetInd);
		dictionary.Add ("_firstlaunch", _firstlaunch);
		dictionary.Add ("_tutorialactive", _tutorialactive);

		dictionary.Add ("_currChamp", _currChamp);
		dictionary.Add ("_lastEssentialChamp", _lastEssentialChamp);
		

		List<object> radioOrders = new List<object> ();
		foreach (var ro in  _radioOrders) {
			radioOrders.Add (ro.ToDictionary ());
		}
		dictionary.Add ("_radioOrders", radioOrders);
		
		// Presets are saved as four ids each, with null in empty slots, so positions survive a
		// reload.
		string[]  preset1 = new string[4];
		for (int i = 0; i < 4; i++) {
			if (_presetRO01[i]!=null) {
				preset1[i] = _presetRO01[i].Id;
			}
		}
		dictionary.Add ("_presetRO01", preset1);
		
		string[]  preset2 = new string[4];
		for (int i = 0; i < 4; i++) {
			if (_presetRO02[i]!=null) {
				preset2[i] = _presetRO02[i].Id;
			}
		}
		dictionary.Add ("_presetRO02", preset2);
		
		string[]  preset3 = new string[4];
		for (int i = 0; i < 4; i++) {
			if (_presetRO03[i]!=null) {
				preset3[i] = _presetRO03[i].Id;
			}
		}

		dictionary.Add ("_presetRO03", preset3);

		// campionati vinti
		dictionary.Add ("_championshipWin", _championshipWin.ToArray());

		return dictionary;
	}
	
	public override void FromDictionary (Dictionary<string, object> dictionary) {
		// Name, surname, nickname, hard currency, team, radio order and preset keys are required;
		// the remaining keys fall back to defaults when absent.
		_name = System.Convert.ToString (dictionary ["_name"]);
		_surname = System.Convert.ToString (dictionary ["_surname"]);
		_nickname = System.Convert.ToString (dictionary ["_nickname"]);
		_hardCurrency = System.Convert.ToInt32 (dictionary ["_hardCurrency"]);
		_currChamp = dictionary.ContainsKey ("_currChamp") ? System.Convert.ToString (dictionary ["_currChamp"]) : null;
		_lastEssentialChamp = dictionary.ContainsKey ("_lastEssentialChamp") ? System.Convert.ToString (dictionary ["_lastEssentialChamp"]) : null;
		// Goes through the setter, so a stored value outside 1..3 becomes 1.
		SelectedPresetInd = dictionary.ContainsKey ("_selectedPresetInd") ? System.Convert.ToInt32 (dictionary ["_selectedPresetInd"]) : 1;
		_tutorialactive = dictionary.ContainsKey ("_tutorialactive") ? System.Convert.ToBoolean (dictionary ["_tutorialactive"]) : true;
		_firstlaunch = dictionary.ContainsKey ("_firstlaunch") ? System.Convert.ToBoolean (dictionary ["_firstlaunch"]) : true;

		string teamSD = System.Convert.ToString (dictionary ["_team"]);

		if (!string.IsNullOrEmpty(teamSD)) {
			_team = new PrineFen.Teams.Team (teamSD);
		} else {
			_team = null;
		}

		_radioOrders = new List<ARadioOrder> ();
		// Collections must arrive as List<object>; a value of another type fails this cast.
		foreach (object radioOrder in (List<object>) dictionary["_radioOrders"]) {
			Dictionary<string, object> radioOrderData = (Dictionary<string, object>)radioOrder;
			// The stored price is replaced with the current catalogue price looked up by _id in
			// RadioOrdersController, before the factory builds the order from its _type.
			radioOrderData["_price"] = IxvoZo.InstantiatedSingleton<RadioOrdersController>.Instance.GetRadioOrderById(System.Convert.ToString(radioOrderData["_id"])).Price;
			ARadioOrder ro = RadioOrderFactory.make (System.Convert.ToString (radioOrderData["_type"]), radioOrderData);
			_radioOrders.Add (ro);
		}
		
		// Runs after _radioOrders is rebuilt because ids resolve against it; an unknown id leaves
		// the slot null, and c advances even for nulls so each order keeps its slot. More than
		// four entries throw IndexOutOfRangeException.
		_presetRO01 = new ARadioOrder[4];
		int c = 0;
		foreach (object preset in (List<object>) dictionary["_presetRO01"]) {
			if (preset!=null) {
				string pid = System.Convert.ToString(preset);
				ARadioOrder ro = GetRadioOrder(pid);
				_presetRO01[c] = ro;
			}
			c++;
		}
		
		_presetRO02 = new ARadioOrder[4];
		c = 0;
		foreach (object preset in (List<object>) dictionary["_presetRO02"]) {
			if (preset!=null) {
				string pid = System.Convert.ToString(preset);
				ARadioOrder ro = GetRadioOrder(pid);
				_presetRO02[c] = ro;
			}
			c++;
		}
		
		_presetRO03 = new ARadioOrder[4];
		c = 0;
		foreach (object preset in (List<object>) dictionary["_presetRO03"]) {
			if (preset!=null) {
				string pid = System.Convert.ToString(preset);
				ARadioOrder ro = GetRadioOrder(pid);
				_presetRO03[c] = ro;
			}
			c++;
		}
		
		// campionati vinti
		_championshipWin = new List<string>();
		// Added through AddChampionshipWin so duplicate ids are dropped; the key is optional.
		if (dictionary.ContainsKey("_championshipWin")) {
			foreach (object id in(List<object>)dictionary["_championshipWin"]) {
				AddChampionshipWin(System.Convert.ToString(id));
			}
		}
	}

	public object Clone() {
		return new User(this.SerializedData);
	}

	public void Clear() {
		// Keeps names, hard currency, radio orders, presets and flags; only team and championship
		// progress are reset.
		_team = null;
		_currChamp = null;
		_lastEssentialChamp = null;
		_championshipWin = new List<string>();
	}
}
