/*
 * Turn hooks for T: advance one turn, or a given count.
 */
namespace DradeVio.Interfaces
{
    public interface ITurnableController<T>
    {
        void TurnPassed(T obj);
        void AddTurnsPassed(T obj, int turnsPassed);
    }
}
