/// <summary>
/// Base of the turn chain; each subclass chooses and builds its successor.
/// </summary>
public abstract class Turn
{
    protected bool _played;
    private int _numTurn;
    protected bool _canGoToNextTurn;

    /// <summary>
    /// Retorna la descripció del torn.
    /// </summary>
    public abstract string GetDescription();

    /// <summary>
    /// Implementa la creació del següent torn.
    /// </summary>
    protected abstract Turn CreateNextTurn();


    /// <summary>
    /// Implementa la joc del turn.
    /// </summary>
    public abstract void Play();

    protected Turn()
    {
    }

    /// <summary>
    /// Creació del torn corresponent i la seva inicialització.
    /// </summary>
    public static T GetInstance<T>(int numTurn) where T : Turn
    {
        T turn = (T)System.Activator.CreateInstance(typeof(T));
        turn.Init();
        turn.numTurn = numTurn;
        return turn;
    }

    /// <summary>
    /// Each read calls CreateNextTurn again, building a new turn and repeating any side effects it
    /// has.
    /// </summary>
    public Turn next
    {
        get
        {
            return CreateNextTurn();
        }
    }

    public int numTurn
    {
        get
        {
            return _numTurn;
        }
        protected set
        {
            _numTurn = value;
        }
    }

    /// <summary>
    /// Retorna si s'ha de poder avançar al següent.
    /// </summary>
    public bool CanGoToNextTurn
    {
        get
        {
            return _canGoToNextTurn;
        }
    }

    /// <summary>
    /// Retorna si s'ha jugat el torn.
    /// </summary>
    public bool HasPlayed
    {
        get
        {
            return _played;
        }
    }

    /// <summary>
    /// Implementa la inicialització del torn.
    /// </summary>
    public virtual void Init()
    { }
}
