/*
 * Sunny weather built from sunEventConf; when it ends, the next weather is drawn by weight among
 * sun, light and heavy rain.
 */
using UnityEngine;


public class SunEvent : MeteoEvent {
	public SunEvent():base(DradeVio.EventSystem.MeteoEventSystem.Instance.config.sunEventConf){
		
	}
	
	protected override DradeVio.EventSystem.AEvent NextEvent ()
	{
		return meteoSystem.GetRandomEventFromList(new MeteoEvent[] {new SunEvent(), new LightRainEvent(), new HeavyRainEvent()});
	}
	
	public override void OnStartEvent ()
	{
	}
	
	public override void OnEndEvent ()
	{
		
	}
	
}
