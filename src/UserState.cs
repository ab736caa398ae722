/*
 * Singleton that owns the current User and race progress (car id, current and total turns, no-pay
 * counter) and persists them as one JSON string under the path id LocalUserState. CurrentUser
 * builds a default user with the configured starting radio orders when none exists yet. Currency
 * changes go through this class, so each one is saved before onHCChange or onSCChange is raised
 * with the new total.
 */
using Persistance;
using UnityEngine;
using System.Collections.Generic;
using IxvoZo;
using PrineFen.Teams;
using PrineFen.TeamMembers;
using IPMiniJSON;

public class UserState : InstantiatedSingleton<UserState> , PersistanceJSONInterface {

	private User _user;
	private int _noPayCounter = 0;
	public string idCar;
	public int currTurn;
	public int totalTurns;
	private bool _isLoaded = false;

	[SerializeField]
	protected Sprite _picture;
	
	public delegate void ChangeValues (string property);
	public event ChangeValues eventChangeValue;
	
	public event System.Action<int> onSCChange;
	public event System.Action<int> onHCChange;

	public User CurrentUser {
		get {
			if (_user == null  ) {
				_user = new User (null);
				_noPayCounter = 0;
				foreach (RadioOrderStartSet s in AppConfiguration.instance.radioOrdersStarts) {
					ARadioOrder ro = RadioOrdersController.Instance.GetRadioOrderById (s.roId);
					// Adds quantity minus one to the fetched order, so a start set of 3 adds 2.
					// SetFirstPresets needs at least four start entries with distinct ids.
					ro.AddQuantity(s.quantity - 1);
					_user.AddRadioOrder(ro);
				}
				_user.SetFirstPresets ();
			}
			return _user;
		}
	}

	public bool IsLoaded { 
		get {
			return _isLoaded;
		}
	}

	public int NoPayCounter {
		get {
			return _noPayCounter;
		}
	}

	public string GetPathID () {
		return "LocalUserState";
	}
	
	public void SetPathID (string id) {
		throw new System.Exception ("method not implemented!");
	}

	public string GetJSONString () {
		Dictionary<string, object> dataSet = new Dictionary<string, object> ();
		// The user is written only once it exists; saving also marks the state as loaded.
		if (_user != null) {
			dataSet.Add ("_user", _user.SerializedData);
		}
		dataSet.Add ("currTurn", currTurn);
		dataSet.Add ("totalTurns", totalTurns);
		dataSet.Add ("idCar", idCar);
		dataSet.Add ("_noPayCounter", _noPayCounter);

		_isLoaded = true;
		
		return Json.Serialize (dataSet);
	}

	public void DeserializeJSON (string jsonString) {
		Dictionary<string, object> dataSet = (Dictionary<string, object>) Json.Deserialize (jsonString);
		currTurn = System.Convert.ToInt32 (dataSet ["currTurn"]);
		if (dataSet.ContainsKey ("totalTurns")) {
			totalTurns = System.Convert.ToInt32 (dataSet ["totalTurns"]);
		} else {
			// Older data without totalTurns takes currTurn as the total; currTurn itself is
			// required.
			totalTurns = currTurn;
		}
		if (dataSet.ContainsKey ("idCar")) {
			idCar = System.Convert.ToString (dataSet ["idCar"]);
		}
		if (dataSet.ContainsKey ("_user")) {
			_user = new User (System.Convert.ToString (dataSet ["_user"]));
		} else {
			// Without a stored user this creates a blank User, without the starting radio orders
			// that CurrentUser would add.
			_user = new User (null);
		}
		if (dataSet.ContainsKey ("_noPayCounter")) {
			_noPayCounter = System.Convert.ToInt32 (dataSet ["_noPayCounter"]);
		} else {
			_noPayCounter = 0;
		}
		
		_isLoaded = true;
	}

	public Sprite picture {
		get {
			return _picture;
		}
		set {
			_picture = value;
			if (eventChangeValue != null) {
				eventChangeValue ("picture");
			}
		}
	}

	public int AddHardCurrency (int hc) {
		int ahc = CurrentUser.AddHardCurrency (hc);
		SaveAll ();
		if (onHCChange != null) {
			onHCChange (ahc);
		}
		return ahc;
	}
	
	public int AddSoftCurrency (int sc) {		
		int asc = CurrentUser.AddSoftCurrency (sc);
		SaveAll ();
		if (onSCChange != null) {
			onSCChange (asc);
		}
		return asc;
	}

	public void IncreaseNoPayCounter () {
		// Not saved here; the count persists on the next save.
		_noPayCounter++;
	}
	
	public void ResetNoPayCounter () {
		_noPayCounter = 0;
	}

	public void SaveAll () {
		this.Save ();
	}

	public void LoadAll () {
		this.Load ();
	}

	public void Clear (bool delete = false) {
		// Uses _user directly, so a user must have been created or loaded first. With delete true
		// the stored data is removed instead of saved.
		_user.Clear ();
		currTurn = 0;
		totalTurns = 0;
		if (delete) {
			this.Delete ();
		} else {
			this.Save ();
		}
	}
}
