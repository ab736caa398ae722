using UnityEngine;
using System.Collections.Generic;
using IxvoZo;
using MellaNo;

[System.Serializable]
public class TurnController : InstantiatedSingleton<TurnController>
{
	[System.NonSerialized]
    Dictionary<string, TurnEventAction> actions = new Dictionary<string, TurnEventAction>(); // Key-value de las acciones por ciclo
	
	int _turnNumber = 0; // La cuenta del turno dentro del ciclo actual
    int _totalTurnCounter = 0;
	[System.NonSerialized]
    Turn _currTurn = null; // Turno actual
	IPQQueue<TurnEventAction> _queueActions = new IPQQueue<TurnEventAction>(); // Cola de las acciones en el turno actual

    /***********************
	 * Protected variables *
	 ***********************/

    // Aumentamos el turno
	// y sumamos a la cuenta total los turnos avanzados
    public int turnNumber
    {
        get { return this._turnNumber; }
        
        protected set
        {
            // Only forward moves add to the total. Going from turn 5 to 9 adds 4; going from 40 to
            // 1 adds 0.
            int turnsIncreased = value - _turnNumber;
            if (turnsIncreased < 0)
            	turnsIncreased = 0;

            _totalTurnCounter += turnsIncreased;
			_turnNumber = value;
        }
    }


    public int TotalTurns 
    {
        get
        {
            return _totalTurnCounter;
        }
    }


    public int turnMonth
	{
		get
		{
			return ChampionshipController.Instance.GetMonthForTurn (currTurn.numTurn);
		}
	}

	public string turnMonthString
	{
		get
		{
			return ChampionshipController.Instance.GetMonthStringForTurn (currTurn.numTurn, false);
		}
	}


	public bool endSeason
	{
		get
		{
			return (ChampionshipController.Instance.totalNumTurns == currTurn.numTurn);
		}
	}


    // Cambiamos el turno y actualizamos el current
    // Ademas invocamos el evento
	// Tambien guardamos siempre el current turn en el userState para que no se pierda si hay un crash o se sale
    public Turn currTurn {

        get
        {
            // Built lazily. A saved turn number is restored from UserState; otherwise a new game
            // starts at turn 1.
            if (this._currTurn == null)
            {
                // Tenemos datos guardados
                if (UserState.Instance.currTurn != 0)
                {
                    this.turnNumber = UserState.Instance.currTurn;
                    this._totalTurnCounter = UserState.Instance.totalTurns;
					
                    // A finished season always resumes on EndSeasonTurn at totalNumTurns, whatever
                    // number was saved.
                    if (ChampionshipController.Instance.IsSeasonEnded)
                    {
                        _currTurn = Turn.GetInstance<EndSeasonTurn>(ChampionshipController.Instance.totalNumTurns);
                    }
                    else
                    {
                        // The turn type cycles every four turns. For example, saved turn 7 gives 7
                        // % 4 = 3, so ThirdTurn.
                        switch (UserState.Instance.currTurn % 4)
                        {
                        case 0:
                            _currTurn = Turn.GetInstance<FourthTurn>(UserState.Instance.currTurn);
                            break;
                        case 1:
                            _currTurn = Turn.GetInstance<FirstTurn>(UserState.Instance.currTurn);
                            break;
                        case 2:
                            _currTurn = Turn.GetInstance<SecondTurn>(UserState.Instance.currTurn);
                            break;
                        case 3:
                            _currTurn = Turn.GetInstance<ThirdTurn>(UserState.Instance.currTurn);
                            break;
                        }
                    }
                }
                else
                {
                    // Es nuevo
                    this.turnNumber = 1;
                    this._currTurn = Turn.GetInstance<FirstTurn>(1);
                }
            }

            return this._currTurn;
        }
        
        // Reads _currTurn directly, so it must already be loaded; callers reach it through the
        // getter first. A value with the same number keeps the current object, but UserState is
        // still written and the event still fires with the kept turn.
        protected set
        {
            // Hemos cambiado el objeto turn o su numTurn, aumentamos el turnNumber
            if (value.numTurn != this._currTurn.numTurn)
            {
                turnNumber = value.numTurn;
                this._currTurn = value;
            }

			// Saved on every set so that progress survives a crash or an exit.
			UserState.Instance.currTurn = this.turnNumber;
			UserState.Instance.totalTurns = this._totalTurnCounter;
            
            if (changeTurnEvent != null)
                changeTurnEvent(this._currTurn);
        }
    }
    

	/***********
	 * Actions *
	 ***********/
	public void AddTurnAction(TurnEventAction action)
	{
		// The first action registered under an id wins; later ones with the same id are ignored.
		if(!actions.ContainsKey (action.idAction))
			actions.Add (action.idAction, action);
	}


	public void RemoveTurnAction(string idAction)
	{
		if(actions.ContainsKey (idAction))
			actions.Remove (idAction);
	}


	public void AddTurnActionQueue(TurnEventAction action)
	{
		// Comprobamos que no hay otra igual en la cola
		TurnEventAction queueAction = null;
		// Duplicates are detected by id, not by reference, so a second instance with the same id
		// is not queued.
		foreach(TurnEventAction queue in _queueActions)
		{
			if(queue.idAction == action.idAction)
				queueAction = queue;
		}

		if(queueAction == null)
			_queueActions.Enqueue (action);
	}


	public void RemoveTurnActionQueue(string idAction)
	{
		// Buscamos la accion en la cola
		TurnEventAction queueAction = null;
		foreach(TurnEventAction queue in _queueActions)
		{
			if(queue.idAction == idAction)
				queueAction = queue;
		}

		if(queueAction != null)
			_queueActions.Remove (queueAction);
	}
    
	
	public TurnEventAction GetActionWithID(string idAction)
	{
		if(actions.ContainsKey (idAction))
			return actions[idAction];
		
		return null;
	}


	/*************
	 * Turn jump *
	 *************/ 
	// Saltamos al siguiente turno.
	public Turn NextTurn()
	{
        // Actualizamos el actual y le lanzamos los disparadores
		currTurn = currTurn.next;
        // currTurn is read again after the set, so Play runs on the stored turn. That is the kept
        // object if the numbers matched.
        currTurn.Play ();

        return currTurn;
    }


    // Chequeamos que acciones se han disparado este turno
    public bool CheckActions()
    {
        // Fired ids are collected and removed after the loop, because changing a Dictionary during
        // foreach throws.
        List<string> removed = new List<string> ();
        // Comprobamos si hay que disparar alguna de las acciones en este turno
        foreach (KeyValuePair<string, TurnEventAction> pair in actions)
        {
            // Si cumplen las condiciones
            if (pair.Value.Condition (currTurn, turnNumber))
            {
				// Comprobamos que no este ya metida en la cola
				if(!_queueActions.Contains (pair.Value))
                	_queueActions.Enqueue (pair.Value);

                removed.Add (pair.Key);
            }
        }


        // Eliminamos las acciones disparadas
        if (removed.Count > 0)
        {
            foreach (string idAction in removed)
            {
                // Repeatable actions stay registered and can fire again on later turns.
                if (!(GetActionWithID (idAction).isRepetable))
                    RemoveTurnAction (idAction);
            }
        }

		bool haveNonSilentActions = false;
		
		// Silent actions stay queued and still play; they just don't make this return true.
		foreach(TurnEventAction action in _queueActions)
		{
			if(!action.IsSilent)
			{
				haveNonSilentActions = true;
				break;
			}
		}

        return haveNonSilentActions;
    }


	// Saltamos a la siguiente accion pendiente
	public TurnEventAction NextAction()
	{
		// Alguna accion pendiente?
		if(_queueActions.Count > 0)
		{
			// Dequeued before Play, so the action is no longer in the queue while it runs.
			TurnEventAction ret = _queueActions.Dequeue ();
			ret.Play ();
			return ret;
		}
		
		return null;
	}

    
    // Reinicia el turn number para un nuevo juego, por si habiamos estado jugando otro y estaba a 40.
    public void ResetTurnSystem()
    {
        // Setting the field to 1 first makes the property see no increase, so the running total is
        // left unchanged.
        this._turnNumber = 1;
        this.turnNumber = 1;
    }


    // Este metodo lo uso en el from futures day para que saltara al turno en el que estaban las acciones de los futures days cuando llegaba a la ultima opcion y el market
    public Turn SkipToTurn(int turnTo)
    {
        // Each step fires changeTurnEvent and saves to UserState, but no turn's Play runs. A
        // target at or below the current turn changes nothing.
        while (currTurn.numTurn < turnTo)
            currTurn = currTurn.next;
        return currTurn;
    }


	// Reset the data
	public void Clear()
	{
		// Fields are reset directly, bypassing the setters, so nothing is written to UserState;
		// the next currTurn read restores or restarts the turn from it.
		_turnNumber = 0; 
		_totalTurnCounter = 0;
		_currTurn = null;
		_queueActions.Clear ();
		actions.Clear ();
	}
    

    protected override void OnDestroy ()
	{
		StopAllCoroutines ();
    }


    /**************
    * Delegates* *
    **************/
    public delegate void ChangeTurn(Turn newTurn);
    public event ChangeTurn changeTurnEvent;
}
