namespace DradeVio.EventSystem
{
    /// <summary>
    /// None is 0, so a default CriticityType means None; others follow declaration order.
    /// </summary>
    public enum CriticityType
    {
        None,
        Light,
        Critical,
        Terminal
    }

    /// <summary>
    /// This entity describes interface for entities that 'generate' events.
    /// </summary>
    public interface IEventGenerator
    {
        void StartEvent(AEvent aEvent);

        void PauseScheduler();

        void ResumeScheduler();
    }
}
