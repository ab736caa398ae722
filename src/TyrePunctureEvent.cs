/*
 * Puncture issue. On start it hands a TyrePunctureEffect to the car. For a player car, it also
 * switches the controlled car if needed and opens a decision with pit and stay-out options. The
 * event lasts until the car is in the box, and OnEndEvent then removes the effect. It chains no
 * follow-up event.
 */
using DradeVio.EventSystem;

public class TyrePunctureEvent: IssueEvent {
	private TyrePunctureEffect _effect;
	
	public TyrePunctureEvent (RaceEventSystem raceSystem, float criticity) : base (raceSystem, criticity, raceSystem.config.tyrePuncture){
		_effect = new TyrePunctureEffect();
	}
	
	protected override AEvent NextEvent ()
	{
		return null;
	}
	
	public override void OnStartEvent ()
	{
		raceSystem.car.SetRaceEvent(_effect);
		
		if(raceSystem.car.isPlayerCar){
			if(IxvoZo.SceneSingleton<RaceManagerialManager>.Instance.CurrentPlayerCar != raceSystem.car)
				IxvoZo.SceneSingleton<RaceManagerialManager>.Instance.SwitchPlayerCar();
			
			this.DisplayDecisionTime(this.config.decisionTimeTitle, Translate.l(this.config.decisionTimeDescription), raceSystem.car != null ? raceSystem.car.Driver : null, PitOption(), StayOutOption()); 
		}
	}
	
	public override void OnEndEvent ()
	{
		if(raceSystem.car._isOnBox){
			raceSystem.car.UnsetRaceEvent(_effect);
		}
	}
	
	public override bool CheckRaceEventEnd ()
	{
		return raceSystem.car._isOnBox;
	}
}
