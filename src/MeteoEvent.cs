/*
 * Weather event carrying the wetness delta that MeteoEventSystem adds at each refresh while this
 * event is current. The configured constructor randomizes the duration to between half and one and
 * a half times its value, so 60 becomes 30 to 90. Both constructors need
 * MeteoEventSystem.Instance.
 */
using UnityEngine;
using DradeVio.EventSystem;

public class MeteoEvent : AEvent {
	protected MeteoEventSystem meteoSystem;
	public readonly float wetDelta;

	public MeteoEvent(MeteoEventConf config) : base(MeteoEventSystem.Instance,config) {
		wetDelta = config.deltaWet;
		meteoSystem = MeteoEventSystem.Instance;
		duration = UnityEngine.Random.Range ( duration-(duration/2f), duration+duration/2f);
	}

	/// <summary>
	/// Without configuration, wetDelta stays 0.
	/// </summary>
	public MeteoEvent() : base(MeteoEventSystem.Instance) {
		meteoSystem = MeteoEventSystem.Instance;
	}

	protected override DradeVio.EventSystem.AEvent NextEvent ()
	{
		return meteoSystem.GetRandomEventFromList(new MeteoEvent[] { new HeavyRainEvent(), new LightRainEvent(), new SunEvent()});
	}
}
