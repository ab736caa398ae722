/*
 * Light rain built from lightRainEventConf; when it ends, the next weather is drawn by weight
 * among sun, light and heavy rain.
 */
using UnityEngine;


public class LightRainEvent : MeteoEvent {
	public LightRainEvent() : base(DradeVio.EventSystem.MeteoEventSystem.Instance.config.lightRainEventConf) {
		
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
