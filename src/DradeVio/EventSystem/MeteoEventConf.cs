/*
 * Serializable configuration for the weather system. It holds per-event settings (duration and
 * reliability handed to EventConf, plus a wetness delta and an icon name) and the ranges that map
 * a wetness value to a WetState. MeteoSystemConfiguration gathers these and reads and writes
 * itself as JSON through JsonUtility, which works on the public fields, so renaming them changes
 * the stored format. Its parameterless constructor fills it through
 * Persistance.SerializeExtension.Load and throws when loading fails.
 */
using UnityEngine;
using System;
using PrineFen.Garage;
using System.Collections.Generic;

namespace DradeVio.EventSystem{
	[Serializable]
	public class MeteoEventConf : EventConf{
		/// <summary>
		/// Read into MeteoEvent.wetDelta and added to the system's wetness at each refresh while
		/// this event is current.
		/// </summary>
		public float deltaWet;
		public string icon;
		public MeteoEventConf(float duration,float reliability, float deltaWet,string icon) : base(duration,reliability){
			this.deltaWet = deltaWet;
			this.icon = icon;
		}
	}
	
	[Serializable]
	public class WetRange{
		public float maxValue;
		public MeteoEventSystem.WetState wetState;
		public WetRange( float maxValue, MeteoEventSystem.WetState wetState){
			this.maxValue = maxValue;
			this.wetState = wetState;
		}
	}
	
	[Serializable]
	public class MeteoWetStateConf{
		public List<WetRange> wetRanges = new List<WetRange>();
		public float refresh;
		public MeteoWetStateConf(List<WetRange> wetRanges, float refresh){
			this.wetRanges = wetRanges;
			this.refresh = refresh;
			// Sorts the passed list in place in ascending maxValue order, so WetStateForValue can
			// return the first range whose upper bound covers the value.
			this.wetRanges.Sort((WetRange x, WetRange y) => {
				return x.maxValue.CompareTo(y.maxValue);
			});
		}
		
		/// <summary>
		/// Example with ranges 0.3 Dry and 0.7 Damp: 0.5 gives Damp, and anything above 0.7 falls
		/// through to Wet.
		/// </summary>
		public MeteoEventSystem.WetState WetStateForValue(float value){
			foreach(WetRange wr in wetRanges){
				if(value <= wr.maxValue){
					return wr.wetState;
				}
			}
			return MeteoEventSystem.WetState.Wet;
		}
		
	}
	
	
	[Serializable]
	public class MeteoSystemConfiguration : Persistance.PersistanceJSONInterface{
		public MeteoEventConf heavyRainEventConf;
		public MeteoEventConf sunEventConf;
		public MeteoEventConf lightRainEventConf;
		public MeteoWetStateConf wetConf;
		
		public MeteoSystemConfiguration( MeteoWetStateConf wetConf, 
		                                MeteoEventConf sunEventConf, 
		                                MeteoEventConf lightRainEventConf, 
		                                MeteoEventConf heavyRainEventConf){
			this.heavyRainEventConf = heavyRainEventConf;
			this.sunEventConf = sunEventConf;
			this.lightRainEventConf = lightRainEventConf;
			this.wetConf = wetConf;
		}
		
		public MeteoSystemConfiguration(){
			// Fills the fields from the stored file named by GetPathID; a false result throws.
			if(Persistance.SerializeExtension.Load(this) == false){
				throw new System.Exception("MeteoSystemConfiguration file not found!");
			}
		}
		
		public string GetPathID()
		{
			return "MeteoSystemConfiguration";
		}
		
		public void SetPathID(string id)
		{
			throw new System.Exception("method not implemented!");
		}
		
		public string GetJSONString()
		{
			return JsonUtility.ToJson(this, true);
		}
		
		public void DeserializeJSON(string jsonString)
		{
			JsonUtility.FromJsonOverwrite(jsonString, this);
		}
		
		public void Clear(bool delete)
		{
			throw new System.Exception("Clear method not implemented!");
		}
	}
	
}
