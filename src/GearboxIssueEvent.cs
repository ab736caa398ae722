/*
 * Race issue that hands a GearboxIssueEffect to the car on start, using gearboxIssue settings; it
 * chains nothing, and its end check always returns false.
 */
using DradeVio.EventSystem;

public class GearboxIssueEvent: IssueEvent {
	private GearboxIssueEffect _effect;
	
	public GearboxIssueEvent (RaceEventSystem raceEventSystem, float criticity) :
	base (raceEventSystem, criticity, raceEventSystem.config.gearboxIssue){
		_effect = new GearboxIssueEffect();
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
