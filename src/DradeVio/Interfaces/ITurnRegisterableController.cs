/*
 * Registers and unregisters objects of type T for turn processing.
 */
namespace DradeVio.Interfaces
{
    public interface ITurnRegisterableController<T>
    {
        void InitializeTurnable();
        void AddTurnableElement(T obj);
        void RemoveTurnableElement(T obj);
    }
}
