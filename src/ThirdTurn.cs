/*
 * Third turn of the cycle, leading to FourthTurn. Its description says GoToRace once the preseason
 * count of turns is past, because FourthTurn then loads qualifying.
 */
using IxvoZo;

public class ThirdTurn : Turn
{
    public ThirdTurn() : base()
    {
    }

    public override void Init()
    {
        base.Init();
    }

    public override string GetDescription()
    {
        if (numTurn <= InstantiatedSingleton<ChampionshipController>.Instance.numTurnsPreseason)
            return Translate.l("Generic.NextRound");
        else
            return Translate.l("Generic.GoToRace");
    }

    protected override Turn CreateNextTurn()
    {
        PayDriverAction payDriverAction = new PayDriverAction();
        // When the driver-pay condition holds, the payment runs and this same turn is returned as
        // next instead of a FourthTurn.
        if (payDriverAction.Condition(this, numTurn))
        {
            payDriverAction.Play();
            return this;
        }

        Turn t = Turn.GetInstance<FourthTurn>(numTurn + 1);
        return t;
    }

    public override void Play()
    {
        // The _played guard runs the checks once per instance, so replaying this turn after it
        // returns itself keeps the earlier flag.
        if (!_played)
        {
            _canGoToNextTurn = false;
            _played = true;
            if (!InstantiatedSingleton<TurnController>.Instance.CheckActions() && numTurn <= InstantiatedSingleton<ChampionshipController>.Instance.numTurnsPreseason)
                _canGoToNextTurn = true;
        }
    }
}
