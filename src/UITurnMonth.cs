/*
 * Writes `TurnController`'s month string into this Text each time the turn changes, so the text
 * stays unchanged until the first turn event.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITurnMonth : MonoBehaviour {

    private Text turnmonth;

    private void Awake()
    {
        turnmonth = GetComponent<Text>();

        IxvoZo.InstantiatedSingleton<TurnController>.Instance.changeTurnEvent += ChangeTurn;
    }

    private void ChangeTurn(Turn turn)
    {
        turnmonth.text = IxvoZo.InstantiatedSingleton<TurnController>.Instance.turnMonthString;        
    }

    private void OnDestroy()
    {
        // Unsubscribes only while `TurnController` reports that it is instanced.
        if (IxvoZo.InstantiatedSingleton<TurnController>.IsInstanced())
        {
            IxvoZo.InstantiatedSingleton<TurnController>.Instance.changeTurnEvent -= this.ChangeTurn;
        }
    }

    
}
