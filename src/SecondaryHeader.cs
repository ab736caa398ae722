/*
 * Shows the soft and hard currency in the header and animates changes to them. `UserState` change
 * events start a coroutine that counts the shown number toward the new total. While it runs, the
 * matching icon pulses repeatedly. `_cSc` and `_cHc` hold the last totals shown and are updated
 * only when a count finishes. Either button opens the shop overlay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using MellaNo;
using IxvoZo;
using IxvoZo.Animations.UI;

public class SecondaryHeader : IxvoZo.FinderBaseClass
{
    private const float TIME_ANIM = 1F;

    [SerializeField]
    private Text _scQnt;
    [SerializeField]
    private Text _hcQnt;

    private int _cSc;
    private int _cHc;

    private bool _isAnimSC;
    private bool _isAnimHC;

    [SerializeField]
    private Transform _scIconT;
    [SerializeField]
    private Transform _hcIconT;

    private void Awake()
    {
        // Removing before adding keeps a single subscription to each `UserState` event.
        InstantiatedSingleton<UserState>.Instance.onHCChange -= this.UserState_Instance_onHCChange;
        InstantiatedSingleton<UserState>.Instance.onHCChange += this.UserState_Instance_onHCChange;
        
        InstantiatedSingleton<UserState>.Instance.onSCChange -= this.UserState_Instance_onSCChange;
        InstantiatedSingleton<UserState>.Instance.onSCChange += this.UserState_Instance_onSCChange;                

    }

    private void UserState_Instance_onSCChange(int sc)
    {
        this._StartSCAnim();

        // The final total is written at once; the count started just above then overwrites it
        // frame by frame.
        this._scQnt.text = Formatters.KiloFormat(UserState.Instance.CurrentUser.Team.SoftCurrency);
    }

    private void UserState_Instance_onHCChange(int hc)
    {
        this._StartHCAnim();
    }

    void Start()
    {
        // Starting values for the first animation, which counts from these to the new totals.
        this._cSc = UserState.Instance.CurrentUser.Team.SoftCurrency;
        this._cHc = UserState.Instance.CurrentUser.HardCurrency;

        this._scQnt.text = Formatters.KiloFormat(this._cSc);
        this._hcQnt.text = this._cHc.ToString();
    }

    #region Buttons methods

    public void OnSCButtonClick()
    {
        ScreenManager.Instance.OpenOverlay(OverlayScreens.Shop);
    }

    public void OnHCButtonClick()
    {
        ScreenManager.Instance.OpenOverlay(OverlayScreens.Shop);
    }

    #endregion

    private void OnDestroy()
    {
        this.StopAllCoroutines();

        // Unsubscribes only while `UserState` reports that it is instanced.
        if (UserState.IsInstanced())
        {
            UserState.Instance.onSCChange -= this.UserState_Instance_onSCChange;
            UserState.Instance.onHCChange -= this.UserState_Instance_onHCChange;
        }
    }

    private void _StartSCAnim()
    {
        this._isAnimSC = true;
        this.StartCoroutine(
            this._AnimCoins(this._scQnt, this._cSc, UserState.Instance.CurrentUser.Team.SoftCurrency,
                delegate {
                    this._isAnimSC = false;
                    this._cSc = UserState.Instance.CurrentUser.Team.SoftCurrency;
                    this._scQnt.text = Formatters.KiloFormat(this._cSc);
                })
        );

        // If the total is unchanged, the coroutine finishes in `StartCoroutine` and clears the
        // flag before this runs, so no pulse starts.
        this._UpdateSCAnim();
    }

    private void _StartHCAnim()
    {
        this._isAnimHC = true;
        this.StartCoroutine(
            this._AnimCoins(this._hcQnt, this._cHc, UserState.Instance.CurrentUser.HardCurrency,
                delegate {
                    this._isAnimHC = false;
                    this._cHc = UserState.Instance.CurrentUser.HardCurrency;
                    this._hcQnt.text = this._cHc.ToString();
                },
                false)
        );

        this._UpdateHCAnim();
    }

    private void _UpdateHCAnim()
    {
        if(this._isAnimHC)
        {
            // The callback starts another pulse while the flag is still set. `this != null` uses
            // Unity's destroyed-object check so a destroyed header stops the loop.
            SellaFen.Pulse(this._hcIconT, 0.3F,
                delegate
                {
                    if(this != null)
                    {
                        this._UpdateHCAnim();
                    }
                }
            );
        }
    }

    private void _UpdateSCAnim()
    {
        if(this._isAnimSC)
        {
            SellaFen.Pulse(this._scIconT, 0.3F,
                delegate
                {
                    if (this != null)
                    {
                        this._UpdateSCAnim();
                    }
                }
            );
        }
    }

    /// <summary>
    /// Moves `fromV` toward `toV` every 0.02 seconds by a step from `Formatters.GetIncrementUnit`
    /// for the remaining gap. The sign is fixed from the first difference. `kF` chooses kilo format
    /// (soft currency) or plain digits (hard currency).
    /// </summary>
    private IEnumerator _AnimCoins(Text t, int fromV, int toV, System.Action onComplete=null, bool kF=true)
    {
        int diff = toV - fromV;

        int sign = (int) Mathf.Sign(diff);

        while(fromV != toV)
        {
            diff = Mathf.Abs(toV - fromV);

            int unit = Formatters.GetIncrementUnit(diff);

            fromV += unit * sign;
            
            t.text = kF ? Formatters.KiloFormat(fromV) : fromV.ToString();

            yield return new WaitForSeconds(0.02F);
        }
        if(onComplete != null)
        {
            onComplete();
        }
        yield return null;
    }
}
