/*
 * Base for turn actions held by TurnController. GetInstance registers an action under its id in
 * the table CheckActions polls, while GetInstanceDirectQueue puts it straight into the play queue.
 * CheckActions queues an action whose Condition holds, NextAction dequeues it and calls Play, and
 * every subclass must reach EndAction for IsEnded to become true.
 */
using System;
using UnityEngine;
using IxvoZo;

/*****************************************
* BASE CLASS
* *****************************************/

[Serializable]
public class TurnEventAction
{

	[SerializeField]
	protected bool isEnded = false;
	
	[SerializeField]
	protected string _idAction;

    /// <summary>
    /// Read by CheckActions after firing: false drops the action from TurnController's table.
    /// </summary>
    public bool _isRepetable = false;
    /// <summary>
    /// Silent actions don't make CheckActions return true.
    /// </summary>
    protected bool _isSilent = false;

	[SerializeField]
	public string description;

	[SerializeField]
	protected int cost = 0;
	
	[SerializeField]
    private int lastPlayTurn = -1;

	[SerializeField]
	protected int spent = 1;


    protected TurnEventAction()
    {
    }


    public bool IsEnded
    {
        get{ return this.isEnded; }
    }


    public string idAction
    {
        get
        { 
        	return _idAction; 
    	}
        
        protected set
        {
            _idAction = value;
        }
    }


    public virtual bool isRepetable
	{
		get
		{
			return this._isRepetable;
		}

		set
		{
			this._isRepetable = value;
		}
	}


    public virtual bool IsSilent
    {
        get
        {
            return _isSilent;
        }
    }


    ~TurnEventAction()
    {
    }


    /// <summary>
    /// An existing action with this id is returned as is when its type is exactly T, ignoring cost
    /// and data; any other type yields null.
    /// </summary>
    public static T GetInstance<T>(string idAction, int cost = 0, object data = null) where T : TurnEventAction
    {
		
        // No existe ya una accion con este id
        if (TurnController.Instance.GetActionWithID(idAction) == null)
        {
            // Requires a parameterless constructor. Init runs after registration, so the action
            // can already be found through GetActionWithID during Init.
            T action = (T)Activator.CreateInstance(typeof(T));
            action.cost = cost;
            action.idAction = idAction;
            TurnController.Instance.AddTurnAction(action);
			action.Init(data);
            return action;
        }
		// Si es del mismo tipo
		else if (TurnController.Instance.GetActionWithID(idAction).GetType() == typeof(T))
			return (T)Convert.ChangeType(TurnController.Instance.GetActionWithID(idAction), typeof(T));
		else
			return (T)((object)null);
    }


    /// <summary>
    /// The id check looks only at the registered table, not the queue. AddTurnActionQueue then
    /// skips an id already queued, yet Init still runs and the new instance is returned.
    /// </summary>
    public static T GetInstanceDirectQueue<T>(string idAction, int cost = 0, object data = null) where T : TurnEventAction
    {
		// No existe ya una accion con este id
        if (TurnController.Instance.GetActionWithID(idAction) == null)
        {
            T action = (T)Activator.CreateInstance(typeof(T));
            action.cost = cost;
            action.idAction = idAction;
			TurnController.Instance.AddTurnActionQueue(action);
			action.Init(data);
			return action;
		}
		// Si es del mismo tipo
		else if (TurnController.Instance.GetActionWithID(idAction).GetType() == typeof(T))
			return (T)Convert.ChangeType(TurnController.Instance.GetActionWithID(idAction), typeof(T));
		else
			return (T)((object)null);
    }


	public virtual void Init(object data = null)
	{
	}


    /// <summary>
    /// Default false: an action that doesn't override Condition is never queued by CheckActions.
    /// </summary>
    public virtual bool Condition(Turn newTurn, int currTurn)
    {
        return false;
    }


    public virtual void Play()
    {
        // The default Play ends at once. Subclasses that open a modal pass EndAction as its close
        // callback instead.
        this.isEnded = false;
		this.EndAction();
    }


    protected virtual void EndAction()
    {
        this.isEnded = true;
    }
}
