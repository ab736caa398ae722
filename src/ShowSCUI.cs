/*
 * Shows the team's soft-currency balance and animates it counting to each new value, using
 * Team.SoftCurrency and kilo format on every step. Start writes the balance, and each onSCChange
 * restarts _AnimCoins, which moves the shown number toward the live balance every 0.02 seconds.
 * _UpdateSCAnim pulses the icon, the first child, until the count ends.
 */
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.UI;
using IxvoZo;
using IxvoZo.Animations.UI;

[RequireComponent(typeof(Text))]
public class ShowSCUI : MonoBehaviour
{
	private Text _t;
	private Int32 _lastC;
	private Boolean _isAnimSC;
	private Transform _scIconT;

	void Awake() 
	{
		_t = GetComponent<Text>();
		InstantiatedSingleton<UserState>.Instance.onSCChange -= UserState_Instance_onSCChange;
		InstantiatedSingleton<UserState>.Instance.onSCChange += UserState_Instance_onSCChange;
		_scIconT = transform.GetChild(0);
	}
	
	void UserState_Instance_onSCChange (int sc)
	{
		_StartAnim();
	}
	
	void Start()
	{
		_Refresh();
	}
	
	private void _Refresh()
	{
		_lastC = InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.SoftCurrency;
		_t.text = InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.SoftCurrency.KiloFormat();
	}
	
	void OnDestroy()
	{
		StopAllCoroutines();
		if(InstantiatedSingleton<UserState>.IsInstanced())
		{
			InstantiatedSingleton<UserState>.Instance.onSCChange -= UserState_Instance_onSCChange;
		}
	}
	
	void _StartAnim()
	{
		_isAnimSC = true;
		// Every change restarts the counting coroutine.
		StopAllCoroutines();
		StartCoroutine(_AnimCoins());
		// The pulse chain reschedules itself through its callback while _isAnimSC stays true, and
		// _AnimCoins clears that flag when the count reaches the balance.
		_UpdateSCAnim();
	}
	
	IEnumerator _AnimCoins()
    {
		Int32 diff = (InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.SoftCurrency - _lastC);
		// Sign is fixed from the first difference; Mathf.Sign gives 1 for zero, so only increases
		// play the money sound.
		Int32 sign = (Int32)Mathf.Sign(diff);
		
		while(_lastC != InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.SoftCurrency)
        {
    		diff = Mathf.Abs(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.SoftCurrency - _lastC);
			if(Mathf.Sign(sign) != Mathf.Sign(-1))
			{
				AudioConfiguration.instance.increaseMoney.Play();
			}
    		Int32 unit = diff.GetIncrementUnit();
            _lastC += (unit * sign);
            _t.text = _lastC.KiloFormat();
            yield return new WaitForSeconds(0.02f);
        }
		_isAnimSC = false;
		_lastC = InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.SoftCurrency;
		_t.text = _lastC.KiloFormat();
        yield return null;
    }
	
	void _UpdateSCAnim()
	{
		if(_isAnimSC)
		{
			SellaFen.Pulse(_scIconT, .3f, () => {
				
				if(this != null)
				{
					_UpdateSCAnim();
				}
			});
		}
	}
}
