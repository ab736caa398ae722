/*
 * Holds the shared state and lifecycle of a radio order: identity, shop and unlock data, a stock
 * count and a running timer. A caller spends one unit with Use, activates the order with Run, then
 * calls UpdateState each frame. Once the elapsed time reaches the duration, Stop resets the timer
 * and calls the subclass's StopAction. Subclasses supply the effect itself, the two skill figures
 * shown to the player, and Clone.
 */
using System.Collections.Generic;
using UnityEngine;
using PrineFen.Garage;

/// <summary>
/// Reppresenta una singola RedioOrder radiofonica.
/// Contiene tutte le informazioni di una RO.
/// </summary>
public abstract class ARadioOrder : JsonSerializableModel
{
	protected string _id;
	protected string _name;
	protected string _description;
	protected string _iconPath;
	protected int _quantity;
	protected int _purchaseQuantity;
	protected int _tierUnlock;
	protected string _category;
	protected int _rarity;
	protected string _currency;
	protected int _price;
	protected int _duration;
	protected bool _inAction = false;
	/// <summary>
	/// Holds the seconds elapsed since activation. UpdateState advances it, and Run and Stop reset
	/// it to 0.
	/// </summary>
	protected float _startTime = 0;
	protected int _dfp = 0;
	protected string _type;
	protected bool _isNew;

	public ARadioOrder()
	{
		_id = null;
		_description = "Description";
		_category = "Category";
		_duration = 0;
		_inAction = false;
		_iconPath = null;
		_name = "Name";
		_currency = "HC";
		_price = 1;
		_quantity = 1;
		_purchaseQuantity = 1;
		_tierUnlock = 1;
		_rarity = 1;
		_startTime = 0;
		_dfp = 0;
		_type = this.GetType().Name;
		_isNew = false;
	}


	public void Run(RadioOrderInput input)
	{
		// The timer reset and the rarity sound happen only on the change into action; a call made
		// while already running skips them.
		if (! IsInAction)
		{
			_startTime = 0;
			_inAction = true;
			switch ( RadioOrderClass )
			{
				case LevelClass.BRONZE :
					AudioConfiguration.instance.radioBronze.Play();
					break;
				case LevelClass.GOLD :
					AudioConfiguration.instance.radioGold.Play();
					break;
				case LevelClass.SILVER :
					AudioConfiguration.instance.radioSilver.Play();
					break;
			}
		}
		// StartAction runs on every call to Run, whether or not the order was already active. The
		// concrete orders apply their effect only while IsInAction is true, which is guaranteed at
		// this point.
		this.StartAction(input);
	}

	public void Stop()
	{
		if (IsInAction)
		{
			_inAction = false;
			_startTime = 0;
			StopAction();
		}
	}

	public void Use()
	{
		// CanRun is false once the order is running, so Use must come before Run for the stock to
		// drop.
		if (this.CanRun)
		{
			_quantity--;
			if(_quantity < 0){
				_quantity = 0;
			}
		}
	}

	public virtual string Description
	{
		get { return _description; }
	}
	
	public string Id
	{
		get { return _id; }
	}
	
	public virtual string Name
	{
		get { return _name; }
	}
	
	public virtual int Quantity
	{
		get { return _quantity; }
	}
	
	public virtual int PurchaseQuantity
	{
		get { return _purchaseQuantity; }
	}
	
	public virtual int TierUnlock
	{
		get { return _tierUnlock; }
	}
	
	public virtual int Rarity 
	{
		get { return _rarity; }
	}
	
	public virtual int Duration
	{
		get { return _duration; }
	}

	public virtual string Currency
	{
		get { return _currency; }
	}

	public virtual int Price
	{
		get { return _price; }
	}
	
	public virtual string Category
	{
		get { return _category; }
	}
	
	public virtual string IconPath
	{
		get { return _iconPath; }
	}

	public virtual int DFP
	{
		get {
			return _dfp;
		}
	}

	public virtual bool IsInAction
	{
		get { return _inAction;  }
	}

	public virtual bool IsAvailable
	{
		get { return _quantity > 0;  }
	}

	public virtual bool IsNew
	{
		get
		{
			return _isNew;
		}
		set
		{
			_isNew = value;
		}
	}

	/// <summary>
	/// Calcola il livello di rarità della RO, a seconda che sia bronze, silver o gold
	/// </summary>
	/// <value>The radio order class.</value>
	public virtual LevelClass RadioOrderClass
	{
		get
		{
			// Rarity 1 maps to the LevelClass value 0, rarity 2 to 1, and so on. For a value with
			// no case in Run's switch, no sound plays.
			return (LevelClass)(_rarity - 1);
		}
	}

	public virtual bool CanRun
	{
		get
		{
			return IsAvailable && !IsInAction;
		}
	}

	public virtual float CoolDown
	{
		get
		{
			// Gives the seconds left before UpdateState stops the order, floored at 0. For
			// example, a duration of 10 with 3.5 elapsed gives 6.5.
			float remainingTime = _duration - _startTime;
			if (remainingTime < 0)
			{
				remainingTime = 0;
			}
			return remainingTime;
		}
	}

	public virtual float NormalizedCoolDown
	{
		get
		{
			if (! IsInAction)
			{
				return 0;
			}
			// Gives the fraction of the duration still remaining, counting down from 1 toward 0.
			// With the numbers above, 6.5 / 10 = 0.65.
			return CoolDown / _duration;
		}
	}


	public bool IsUnlocked(int tierRef)
	{
		return (this._tierUnlock <= tierRef);
	}

	public bool IsHidden(int tierRef)
	{
		// True while tierRef is at most the unlock tier. With unlock tier 2, the order is hidden
		// at tiers 1 and 2 and shown from tier 3, so at tier 2 it is both unlocked and hidden.
		return (this._tierUnlock + 1 > tierRef);
	}

	/// <summary>
	/// Incrementa la variabile membro _quantity.
	/// </summary>
	/// <param name="q">La quantità di RadioOrder da aggiungere.</param>
	public void AddQuantity(int q)
	{
		// There is no bounds check, so a negative q lowers the stock and can take it below zero.
		this._quantity += q;
	}

	public override void FromDictionary(Dictionary<string,object> data)
	{
		// Null data leaves every field unchanged. Otherwise each key read directly through the
		// indexer is required, and a missing one throws KeyNotFoundException.
		if (data != null)
		{
			this._id 				= System.Convert.ToString(data["_id"]);
			this._name 				= System.Convert.ToString(data["_name"]);
			this._description 		= System.Convert.ToString(data["_description"]);
			
			var categExists = data.ContainsKey("_category");
			if ( categExists ) {
				this._category 			= System.Convert.ToString(data["_category"]);
			} else {
				this._category 			= string.Empty;
			}
			
			this._rarity 			= System.Convert.ToInt32(data["_rarity"]);
			this._duration 			= System.Convert.ToInt32(data["_duration"]);
			this._iconPath 			= System.Convert.ToString(data["_iconPath"]);
			this._currency 			= System.Convert.ToString(data["_currency"]);
			this._price 			= System.Convert.ToInt32(data["_price"]);
			this._quantity			= data.ContainsKey("_quantity") ? System.Convert.ToInt32(data["_quantity"]) : 1;
			this._purchaseQuantity 	= data.ContainsKey("_purchaseQuantity") ? System.Convert.ToInt32(data["_purchaseQuantity"]) : 1;
			this._tierUnlock 		= System.Convert.ToInt32(data["_tierUnlock"]);
			this._dfp				= System.Convert.ToInt32(data["_dfp"]);
			// The stored _type is ignored, and the instance's own class name is used instead.
			this._type				= this.GetType().Name;
			
			if(data.ContainsKey("_isNew")) {
				this._isNew				= System.Convert.ToBoolean(data["_isNew"]);
			} else {
				this._isNew = false;
			}
		}
	}

	public override Dictionary<string,object> ToDictionary()
	{
		// Builds a new dictionary. Subclasses must call this first and add only keys not already
		// listed here, or Add throws.
		Dictionary<string,object> dict = new Dictionary<string, object>();

		dict.Add("_id", _id);
		dict.Add("_name", _name);
		dict.Add("_description", _description);
		dict.Add("_category", _category);
		dict.Add("_duration", _duration);
		dict.Add("_iconPath", _iconPath);
		dict.Add("_currency", _currency);
		dict.Add("_price", _price);
		dict.Add("_quantity", _quantity);
		dict.Add("_purchaseQuantity", _purchaseQuantity);
		dict.Add("_tierUnlock", _tierUnlock);
		dict.Add("_rarity", _rarity);

		// The running flag and the timer are not written, so an order rebuilt from this dictionary
		// starts idle.
		dict.Add("_type", _type);
		dict.Add("_dfp", this._dfp);
		dict.Add("_isNew", this._isNew);

		return dict;
	}




	public virtual void UpdateState()
	{
		if (IsInAction)
		{
			// Elapsed time is scaled by the race manager's PlaybackTime. An order with a zero
			// duration stops on its first update.
			_startTime += Time.deltaTime * RaceManagerialManager.Instance.PlaybackTime;
			if (_startTime >= _duration)
			{
				Stop();
			}
		}
	}


	public abstract void StartAction(RadioOrderInput input);

	public abstract void StopAction();

	public abstract ARadioOrder Clone();

	/// <summary>
	/// Each map names the car skill an effect touches, with NONE meaning no effect. The matching
	/// Improve value is the whole-number percentage used in the effect text.
	/// </summary>
	public abstract CarSkillMap Skill1Map { get; }
	public abstract int Skill1Improve { get; }
	
	public abstract CarSkillMap Skill2Map { get; }
	public abstract int Skill2Improve { get; }
	public abstract IList<ROEffectData> GetEffectsInfos();
}

/// <summary>
/// Definisce gli input di RO radiofoniche.
/// </summary>
public class RadioOrderInput
{
	public RadioOrderInput() { }
}

/// <summary>
/// Definisce gli output di RO radiofoniche.
/// </summary>
public class RadioOrderOutput
{
	public RadioOrderOutput() { }
}

/// <summary>
/// Read-only pair of display text and icon that describes one effect of an order.
/// </summary>
public class ROEffectData
{
	private string _effectText;
	private Sprite _effectIcon;
	
	public ROEffectData(string info, Sprite icon)
	{
		this._effectText = info;
		this._effectIcon = icon;
	}
	
	public string EffectText
	{
		get { return _effectText; }
	}
	
	public Sprite EffectIcon
	{
		get { return _effectIcon; }
	}
}
