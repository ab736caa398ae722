/*
 * Shows the team's soft currency in short currency format on this Text and rewrites it each time
 * `UserState` reports a soft-currency change.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UICapital : MonoBehaviour {

    Text moneyText;

	void Awake () {
        moneyText = GetComponent<Text>();
        moneyText.text = IxvoZo.Utils.shortFormatCurrency(IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.SoftCurrency);        
        IxvoZo.InstantiatedSingleton<UserState>.Instance.onSCChange += ChangeState;
	}

    void ChangeState(int sc)
    {
        // The event's value is ignored; the total is read again from the team.
        moneyText.text = IxvoZo.Utils.shortFormatCurrency(IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.SoftCurrency);
    }

    private void OnDestroy()
    {
        if(IxvoZo.InstantiatedSingleton<UserState>.IsInstanced())
        {
            IxvoZo.InstantiatedSingleton<UserState>.Instance.onSCChange -= this.ChangeState;
        }
        
    }

}
