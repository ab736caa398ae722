/*
 * Heavy rain built from heavyRainEventConf; when it ends, the next weather is drawn by weight
 * among sun, light and heavy rain.
 */
using UnityEngine;


public class HeavyRainEvent : MeteoEvent {
	public HeavyRainEvent():base(DradeVio.EventSystem.MeteoEventSystem.Instance.config.heavyRainEventConf){
		
	}
	
	protected override DradeVio.EventSystem.AEvent NextEvent ()
	{
		return meteoSystem.GetRandomEventFromList(new MeteoEvent[] { new SunEvent(), new LightRainEvent(), new HeavyRainEvent()});
	}
	
	public override void OnStartEvent ()
	{
	}
	
	public override void OnEndEvent ()
	{
		
	}
	
}
