/*
 * Shows the user's hard-currency balance and animates it counting toward each new value. Start
 * writes the balance in kilo format. Every onHCChange restarts _AnimCoins, which steps the shown
 * number toward the live balance every 0.02 seconds. Meanwhile _UpdateHCAnim keeps pulsing the
 * icon, the first child, until the count finishes.
 */
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.UI;
using IxvoZo;
using IxvoZo.Animations.UI;

[RequireComponent(typeof(Text))]
public class ShowHCUI : MonoBehaviour
{
	private Text _t;
	private Int32 _lastC;
	private Transform _hcIconT;
	private bool _isAnimHC;
	private Coroutine _animRoutine;

	void Awake() 
	{
		_t = GetComponent<Text>();
		InstantiatedSingleton<UserState>.Instance.onHCChange -= UserState_Instance_onHCChange;
		InstantiatedSingleton<UserState>.Instance.onHCChange += UserState_Instance_onHCChange;
		_hcIconT = transform.GetChild(0);
	}
	
	void UserState_Instance_onHCChange (int hc)
	{
		_StartAnim();
	}
	
	void Start()
	{
		_Refresh();
	}
	
	private void _Refresh()
	{
		_lastC = InstantiatedSingleton<UserState>.Instance.CurrentUser.HardCurrency;
		_t.text = InstantiatedSingleton<UserState>.Instance.CurrentUser.HardCurrency.KiloFormat();
	}
	
	void OnDestroy()
	{
		StopAllCoroutines();
		if(InstantiatedSingleton<UserState>.IsInstanced())
		{
			InstantiatedSingleton<UserState>.Instance.onHCChange -= UserState_Instance_onHCChange;
		}
	}
	
	void _StartAnim()
	{
		bool wasAnimHC = _isAnimHC;
		_isAnimHC = true;
		// Every change replaces the running counting coroutine with a new one.
		if(_animRoutine != null) StopCoroutine(_animRoutine);
		_animRoutine = StartCoroutine(_AnimCoins());
		// Only the first change of a run starts a pulse chain; later changes while counting reuse
		// it.
		if(!wasAnimHC) _UpdateHCAnim();
	}
	
	IEnumerator _AnimCoins()
    {
		Int32 diff = (InstantiatedSingleton<UserState>.Instance.CurrentUser.HardCurrency - _lastC);
		Int32 sign = (Int32)Mathf.Sign(diff);
		
		while(_lastC != InstantiatedSingleton<UserState>.Instance.CurrentUser.HardCurrency)
        {
    		diff = Mathf.Abs(InstantiatedSingleton<UserState>.Instance.CurrentUser.HardCurrency - _lastC);
			// Mathf.Sign returns 1 for zero or positive input, so the sound plays on every step of
			// an increase and never on a decrease; going from 500 to 300 gives sign -1 and a
			// silent count.
			if(Mathf.Sign(sign) != Mathf.Sign(-1))
			{
				AudioConfiguration.instance.increaseMoney.Play();
			}
    		Int32 unit = diff.GetIncrementUnit();
            _lastC += (unit * sign);
            _t.text = _lastC.ToString();
            yield return new WaitForSeconds(0.02f);
        }
		_isAnimHC = false;
		_lastC = InstantiatedSingleton<UserState>.Instance.CurrentUser.HardCurrency;
		_t.text = _lastC.ToString();
        yield return null;
    }
	
	void _UpdateHCAnim()
	{
		if(_isAnimHC)
		{
			SellaFen.Pulse(_hcIconT, .3f, () => {
				
				// Unity's overloaded equality makes a destroyed component compare equal to null,
				// which ends the pulse chain after destruction.
				if(this != null)
				{
					_UpdateHCAnim();
				}
			});
		}
	}
}
