/*
 * Runs a short duel between two cars that touch during a started, non-qualifying race, using a
 * front and a rear trigger collider per car. Rear triggers ignore contacts and forward their
 * BagareCar to the sibling named FrontTrigger, so both share one partner. When at least one player
 * car meets another car with a speed gap under 4.5, the car further along the track becomes
 * defender and the other attacker. A coroutine then decides at frame 30 whether the attacker must
 * overtake, and clears all flags once past frame 60.
 */
using UnityEngine;
using System.Collections;
using PrineFen.TeamMembers;

public class CarTrigger : MonoBehaviour {
	private const float OVERTAKE_LIMIT = 4.5f;
	private const int BAGARE_TIME_FRAME = 60;
	private const int BAGARE_BASE_WIN = 50;

	public CarTriggerType typeTrigger;

	private ManagerialCar _thisCar;
	private ManagerialCar _otherCar;
	private CarTrigger _frontTrigger;

	private bool _inBagare;

	// Use this for initialization
	void Start () {
		_thisCar = GetComponentInParent<ManagerialCar>();

		// se REAR ha una FRONT!
		if (typeTrigger == CarTriggerType.REAR) {
			_frontTrigger = transform.parent.FindChild("FrontTrigger").GetComponent<CarTrigger>();
		}

		_ResetBagare();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter (Collider coll) {
		if (typeTrigger == CarTriggerType.REAR || IxvoZo.SceneSingleton<RaceManagerialManager>.Instance.raceType == RaceType.qualify) {
			return;
		}
		
		if (IxvoZo.SceneSingleton<RaceManagerialManager>.Instance.CurrentState == RaceState.STARTED) {
			ManagerialCar other = coll.GetComponentInParent<ManagerialCar>();
            
			CarTrigger coll_script = coll.GetComponent<CarTrigger>();
			
			if (other != null) {
				// Contacts between two AI cars never start a duel and clear any current one.
				if (!_thisCar.isPlayerCar && !other.isPlayerCar) {
					_ResetBagare();
					return;
				}
				
				if (_otherCar == null || _otherCar != other) {
					// per evitare di entrare due volte in bagare solo uno dei due attiva il bagare
					if (coll_script.BagareCar != this) {
						// Speeds 30 and 26 differ by 4, below the limit, so the duel starts; at a
						// gap of 4.5 or more the contact is ignored without a reset.
						if (Mathf.Abs (_thisCar.CurrentSpeed - other.CurrentSpeed) >= OVERTAKE_LIMIT) {
							return;
						}
						_otherCar = other;
						coll_script.BagareCar = _thisCar;
						
						ManagerialCar frontCar;
						ManagerialCar rearCar;
						
						// definisco chi sta davanti e chi sta dietro
						if (_thisCar.CurrentTrackProgress >= other.CurrentTrackProgress) {
							frontCar = _thisCar;
							rearCar = _otherCar;
						} else {
							frontCar = _otherCar;
							rearCar = _thisCar;								
						}
						
						rearCar.InBagare = true;
						rearCar.IsAttackingBagar = true;
						frontCar.InBagare = true;
						frontCar.IsAttackingBagar = false;
						_inBagare = true;
						StartCoroutine(_BagareExecution());
						return;
					}
				}			
			}

			_ResetBagare();
		}
	}

	void _ResetBagare () {
		_inBagare = false;
		_thisCar.InBagare = false;
		_thisCar.IsAttackingBagar = false;
		_thisCar.MustToOvertake = false;

		if (BagareCar != null) {
			BagareCar.InBagare = false;
			BagareCar.IsAttackingBagar = false;
			BagareCar.MustToOvertake = false;
			BagareCar = null;
		}
	}

	private IEnumerator _BagareExecution () {
		int nFrame = 0;
		while (_inBagare) {
			if (nFrame == 30) {
				ManagerialCar attacker = _thisCar.IsAttackingBagar ? _thisCar : BagareCar;
				ManagerialCar defender = (attacker == _thisCar) ? BagareCar : _thisCar;
				// Integer division: attack 80 against defense 60 gives diff 10 and winCap 60, so r
				// drawn from 1..100 succeeds with 60% chance.
				int diff = (attacker.Driver.GetSkill(SkillType.Attack).SkillLevel - defender.Driver.GetSkill(SkillType.Defense).SkillLevel) / 2;
				int winCap = BAGARE_BASE_WIN + diff;
				int r = Random.Range(1, 101);

				attacker.MustToOvertake = (r <= winCap);
			}

			// Frames are counted per WaitForEndOfFrame, so the duel's length in seconds depends on
			// frame rate; the reset clears _inBagare and the loop exits at its next check.
			if (nFrame > BAGARE_TIME_FRAME) {
				_ResetBagare();
			}

			nFrame++;
			yield return new WaitForEndOfFrame();
		}

		yield return null;
	}

	void _EndBagare () {
	}

	/// <summary>
	/// For a rear trigger this needs Start to have already found the front trigger.
	/// </summary>
	public ManagerialCar BagareCar {
		get {
			if (typeTrigger == CarTriggerType.REAR) {
				return _frontTrigger.BagareCar;
			}
			return _otherCar;
		} set {
			if (typeTrigger == CarTriggerType.REAR) {
				_frontTrigger.BagareCar = value;
			} else {
				_otherCar = value;
			}
		}
	}
}
