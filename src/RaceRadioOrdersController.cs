/*
 * Runs radio orders during a race. It holds up to four orders from the user's current preset, a
 * DFP pool capped at 10 that a coroutine refills one point at a time, and at most one DFP boost.
 * Applying an order spends DFP and gives a clone to the selected player car, or, for a boost,
 * keeps the clone here. Each LateUpdate removes from both player cars any preset-keyed order that
 * is no longer in action, and drops a finished boost.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using IxvoZo;

public class RaceRadioOrdersController : SceneSingleton<RaceRadioOrdersController>
{
    private const int MAX_DFP = 10;
    private Dictionary<string, ARadioOrder> _raceOrders;
    private int _dfp;
    private DFPBoost _boost;

    protected override void Awake()
    {
        base.Awake();
        // The pool starts full at the race start.
        _dfp = MAX_DFP;
        RefreshROS();
    }

    public Dictionary<string, ARadioOrder> RadioOrders
    {
        get { return _raceOrders; }
    }

    public ARadioOrder[] RadioOrdersArray
    {
        get
        {
            if (_raceOrders != null)
            {
                // Returns a fresh copy in dictionary order, so callers cannot change the stored
                // set through it.
                ARadioOrder[] array = new ARadioOrder[_raceOrders.Count];
                _raceOrders.Values.CopyTo(array, 0);
                return array;
            }
            else return null;
        }
    }

    public int RaceDFP
    {
        get { return _dfp; }
    }

    public void RefreshROS()
    {
        // The dictionary is replaced rather than cleared, so earlier references to RadioOrders
        // keep the old set.
        _raceOrders = new Dictionary<string, ARadioOrder>();
        ARadioOrder[] currentPreset = InstantiatedSingleton<UserState>.Instance.CurrentUser.CurrentPreset;
        if (currentPreset != null)
        {
            for (int i = 0; i < currentPreset.Length; i++)
            {
                // AddRadioOrder drops nulls, duplicate ids and anything past the fourth entry. For
                // example, a preset of six distinct orders keeps its first four.
                AddRadioOrder(currentPreset[i]);
            }
        }
    }

    public void GetRadioOrdersArrayAsync(System.Action<ARadioOrder[]> OnRoReady)
    {
        StartCoroutine(_AsyncRoGetter(OnRoReady));
    }

    public bool AddRadioOrder(ARadioOrder order)
    {
        if (order != null && !_raceOrders.ContainsKey(order.Id) && _raceOrders.Count < 4)
        {
            _raceOrders.Add(order.Id, order);
            return true;
        }
        return false;
    }

    public void ApplyRadioOrder(string id)
    {
        if (_raceOrders.ContainsKey(id) == true)
        {
            ARadioOrder or = _raceOrders[id];

            // If the order costs more than the available DFP, nothing happens and no error is
            // reported.
            if (or.DFP > _dfp) return;

            // This is an exact type check, so only DFPBoost itself takes the boost path.
            if (or.GetType() == typeof(DFPBoost))
            {
                // A second boost is refused while one is held. Quantity is used on the preset
                // order, while the clone is what runs.
                if (or.Quantity > 0 && _boost == null)
                {
                    or.Use();
                    _boost = (DFPBoost)or.Clone();
                    _boost.Run(new RadioOrderInput());
                    _dfp -= or.DFP;
                }
            }
            else
            {
                // Only the car of the selected driver receives the order. If it is in the box or
                // refuses the order, no quantity or DFP is spent.
                switch(RaceManagerialManager.Instance.CurrentDriverSelection)
                {
                    case DriverPlayerSelection.D1:
                        if (or.Quantity > 0 && RaceManagerialManager.Instance.PlayerCar1.CanUseRadioOrder(or) == true && RaceManagerialManager.Instance.PlayerCar1._isOnBox == false)
                        {
                            or.Use();
                            ARadioOrder o = or.Clone();
                            RaceManagerialManager.Instance.PlayerCar1.SetRadioOrder(o);
                            _dfp -= or.DFP;
                        }
                        break;
                    case DriverPlayerSelection.D2:
                        if (or.Quantity > 0 && RaceManagerialManager.Instance.PlayerCar2.CanUseRadioOrder(or) == true && RaceManagerialManager.Instance.PlayerCar2._isOnBox == false)
                        {
                            or.Use();
                            ARadioOrder o = or.Clone();
                            RaceManagerialManager.Instance.PlayerCar2.SetRadioOrder(o);
                            _dfp -= or.DFP;
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Returns the live clone held by the selected car, looking in car orders before driver orders.
    /// It falls back to the held boost, and never returns the preset entry itself.
    /// </summary>
    public ARadioOrder GetRadioOrder(string id)
    {
        if (_raceOrders.ContainsKey(id) == true)
        {
            switch(RaceManagerialManager.Instance.CurrentDriverSelection)
            {
                case DriverPlayerSelection.D1:
                    if (RaceManagerialManager.Instance.PlayerCar1.CarRadioOrders.ContainsKey(id) == true)
                        return RaceManagerialManager.Instance.PlayerCar1.CarRadioOrders[id];
                    else if (RaceManagerialManager.Instance.PlayerCar1.DriversRadioOrders.ContainsKey(id) == true)
                        return RaceManagerialManager.Instance.PlayerCar1.DriversRadioOrders[id];
                    break;
                case DriverPlayerSelection.D2:
                    if (RaceManagerialManager.Instance.PlayerCar2.CarRadioOrders.ContainsKey(id) == true)
                        return RaceManagerialManager.Instance.PlayerCar2.CarRadioOrders[id];
                    else if (RaceManagerialManager.Instance.PlayerCar2.DriversRadioOrders.ContainsKey(id) == true)
                        return RaceManagerialManager.Instance.PlayerCar2.DriversRadioOrders[id];
                    break;
            }


        }
        if (_boost != null && _boost.Id == id) return _boost;
        return null;
    }

    void Start()
    {
        StartCoroutine(_UpDFP());
    }

    protected override void OnDestroy()
    {
        StopAllCoroutines();
    }

    void Update()
    {
        if (_boost != null)
        {
            _boost.UpdateState();
        }
    }

    void LateUpdate()
    {
        // Before the race manager exists there are no cars to clean up.
        if (RaceManagerialManager.IsInstanced() == false) return;

        // Releasing the finished boost lets ApplyRadioOrder accept a new one.
        if (_boost != null && !_boost.IsInAction)
        {
            _boost = null;
        }

        // Only ids from the preset are checked on each car.
        var ros = _raceOrders.Keys;

        var cros = RaceManagerialManager.Instance.PlayerCar1.CarRadioOrders;
        var dros = RaceManagerialManager.Instance.PlayerCar1.DriversRadioOrders;

        foreach (string key in ros)
        {
            if (cros.ContainsKey(key) && cros[key].IsInAction == false)
            {
                RaceManagerialManager.Instance.PlayerCar1.UnsetRadioOrder(cros[key]);
            }
            if (dros.ContainsKey(key) && dros[key].IsInAction == false)
            {
                RaceManagerialManager.Instance.PlayerCar1.UnsetRadioOrder(dros[key]);
            }
        }

        var cros2 = RaceManagerialManager.Instance.PlayerCar2.CarRadioOrders;
        var dros2 = RaceManagerialManager.Instance.PlayerCar2.DriversRadioOrders;

        foreach (string key in ros)
        {
            if (cros2.ContainsKey(key) && cros2[key].IsInAction == false)
            {
                RaceManagerialManager.Instance.PlayerCar2.UnsetRadioOrder(cros2[key]);
            }
            if (dros2.ContainsKey(key) && dros2[key].IsInAction == false)
            {
                RaceManagerialManager.Instance.PlayerCar2.UnsetRadioOrder(dros2[key]);
            }
        }
    }

    private IEnumerator _AsyncRoGetter(System.Action<ARadioOrder[]> OnRoReady)
    {
        // Waits frame by frame until at least one order is loaded, so an empty preset keeps the
        // callback waiting.
        while (_raceOrders.Count == 0)
        {
            yield return new WaitForEndOfFrame();
        }
        OnRoReady(RadioOrdersArray);
        yield return null;
    }

    private IEnumerator _UpDFP()
    {
        bool loop = true;
        while (loop)
        {
            if (RaceManagerialManager.IsInstanced() == true &&
                RaceManagerialManager.Instance.CurrentState != RaceState.PAUSED)
            {
                // Example: timeUnitDFP 3 at twice normal playback gives a wait of 1.5 s. An active
                // boost with Bonus 0.2 cuts it to 1.2 s. Speeds below normal clamp to 1, so the
                // wait never exceeds the base unit.
                float tmodifier = (RaceManagerialManager.Instance.PlaybackTime / AppConfiguration.instance.playbackTimeNormal);
                tmodifier = tmodifier < 1f ? 1f : tmodifier;
                float wait = AppConfiguration.instance.timeUnitDFP / tmodifier;
                if (_boost != null && _boost.IsInAction)
                {
                    wait -= (wait * _boost.Bonus);
                }
                yield return new WaitForSeconds(wait);
                _dfp++;
                // The point is added only after the wait, and the total stays clamped at MAX_DFP.
                _dfp = _dfp > MAX_DFP ? MAX_DFP : _dfp;
            }
            else
            {
                // While paused or with no race manager, no DFP accrues and the check repeats next
                // frame.
                yield return new WaitForEndOfFrame();
            }
        }
    }

}
