/*
 * Last step of the four-turn cycle, always followed by a new FirstTurn with the next number.
 */
using IxvoZo;

public class FourthTurn : Turn
{
    public FourthTurn() : base()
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
        Turn t = Turn.GetInstance<FirstTurn>(numTurn + 1);
        return t;
    }

    public override void Play()
    {
        InstantiatedSingleton<TurnController>.Instance.CheckActions();
        // During preseason the player may advance. After preseason, the race manager gets the next
        // track and lap count, and the Qualify scene loads instead of advancing.
        if (numTurn <= InstantiatedSingleton<ChampionshipController>.Instance.numTurnsPreseason)
            _canGoToNextTurn = true;
        else
        {
            _canGoToNextTurn = false;
            RaceManagerialManager.Set(InstantiatedSingleton<ChampionshipController>.Instance.NextTrack,
                                                                    InstantiatedSingleton<ChampionshipController>.Instance.NextTrackLaps);
            LoadingScreenManager.LoadScene(SceneIndexMap.Qualify);
        }
    }
}
