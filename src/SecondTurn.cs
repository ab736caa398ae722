/*
 * Second turn of the cycle: it derives from FirstTurn but overrides all of its members, so it adds
 * no test drivers, always leads to ThirdTurn, and allows advancing only when CheckActions returns
 * false.
 */
using PrineFen.Teams;
using IxvoZo;

public class SecondTurn : FirstTurn
{
    public SecondTurn() : base()
    {
    }

    public override void Init()
    {
        base.Init();
    }

    public override string GetDescription()
    {
        return Translate.l("Generic.NextRound");
    }

    protected override Turn CreateNextTurn()
    {
        Turn t = Turn.GetInstance<ThirdTurn>(numTurn + 1);
        return t;
    }

    public override void Play()
    {
        _canGoToNextTurn = false;
        if (!InstantiatedSingleton<TurnController>.Instance.CheckActions())
            _canGoToNextTurn = true;
    }
}
