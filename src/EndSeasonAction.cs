/*
 * An end-of-season action whose Condition follows ChampionshipController.IsSeasonEnded; Play only
 * logs a line and marks itself ended, and Init takes no data.
 */
using MellaNo;
using IxvoZo;
using UnityEngine;

public class EndSeasonAction : TurnEventAction
{
    #region implemented abstract members of TurnEventAction
    
    public override void Init (object data = null)
    {

    }


    public override bool Condition (Turn newTurn, int currTurn)
    {
        return ChampionshipController.Instance.IsSeasonEnded;
    }

    
    public override void Play ()
    {
        Debug.Log ("EndSeasonAction");
        EndAction ();
    }


    protected override void EndAction ()
    {
        base.EndAction ();
    }
    
    #endregion
}
