/*
 * Contract for any object that exposes a read-only string Id.
 */
namespace PrineFen
{
    public interface IIdentifiable
    {
        string Id { get; }
    }
}
