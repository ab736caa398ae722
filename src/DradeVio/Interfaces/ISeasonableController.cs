/*
 * Season hooks for objects of type T: starting, started, ending, ended, and adding a count of
 * seasons passed.
 */
namespace DradeVio.Interfaces
{
    public interface ISeasonableController<T>
    {
        void SeasonStarting(T obj);
        void SeasonStarts(T obj);
        void SeasonEnding(T obj);
        void SeasonEnds(T obj);
        void AddSeasonsPassed(T obj, int seasonsPassed);
    }
}
