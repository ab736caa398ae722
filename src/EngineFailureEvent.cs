/*
 * Race issue that retires the car. On start it hands an EngineFailureEffect to the car, it chains
 * nothing, and its end check always returns false.
 */
using DradeVio.EventSystem;

public class EngineFailureEvent: IssueEvent {
	private EngineFailureEffect _effect;
	
	public EngineFailureEvent (RaceEventSystem raceEventSystem, float criticity) :
	base (raceEventSystem, criticity, raceEventSystem.config.engineFailure){
		_effect = new EngineFailureEffect();
	}
	
	protected override AEvent NextEvent ()
	{
		return null;
	}
	
	public override void OnStartEvent ()
	{
		raceSystem.car.SetRaceEvent(_effect);
	}
	
	public override void OnEndEvent ()
	{
	}
	
	public override bool CheckRaceEventEnd ()
	{
		return false;
	}
}
