/*
 * Keeps one scene-wide weather generator that tracks a wetness value from 0 to 1 and chains
 * weather events. StartMeteo may seed the wetness, starts a first random MeteoEvent and runs
 * UpdateCondition. While the race is started or ending, UpdateCondition adds the current event's
 * wetDelta at every refresh interval, shortened by playback speed. Wetness maps to a WetState
 * through the loaded configuration, and race state changes pause and resume scheduling. Instance
 * finds or creates the component and initializes it, and the tyre helpers choose or judge
 * compounds by wetness.
 */
using UnityEngine;
using System.Collections;
using DradeVio.EventSystem;
using System.Collections.Generic;
using PrineFen.Garage;
using DradeVio;

namespace DradeVio.EventSystem
{
	
	public class MeteoEventSystem : GenericEventGenerator<MeteoEvent> {
		private static MeteoEventSystem _instance;
		protected float _wet;
		public float wet{
			get{return _wet;}
			protected set{_wet = value;}
		}
		
		private MeteoSystemConfiguration _config;
		
		public enum WetState{
			Dry,Damp, Wet
		}
		
		public WetState wetState {
			// Needs config, which OnInit loads during initialization.
			get {return config.wetConf.WetStateForValue (wet);}
		}
		
		/// <summary>
		/// A direct cast, so RaceWeatherCondition values have to line up with Dry, Damp and Wet in
		/// that order.
		/// </summary>
		public PrineFen.Garage.RaceWeatherCondition raceWeatherCondition {get{return (RaceWeatherCondition)wetState;}}
		
		public MeteoSystemConfiguration config{get{return _config;}}
		
		#region Singleton
		private static object _lock = new object();
		private static bool applicationIsQuitting = false;
		
		
		/// <summary>
		/// Loads the configuration, which throws if the file is missing, then hooks race state
		/// changes; removing before adding keeps a single subscription.
		/// </summary>
		protected override void OnInit ()
		{
			_config = new MeteoSystemConfiguration();
			IxvoZo.SceneSingleton<RaceManagerialManager>.Instance.OnStateChange -= RaceManagerialManager_Instance_OnStateChange;
			IxvoZo.SceneSingleton<RaceManagerialManager>.Instance.OnStateChange += RaceManagerialManager_Instance_OnStateChange;
		}
		
		private void RaceManagerialManager_Instance_OnStateChange (RaceState from, RaceState to)
		{
			// Any move into PAUSED pauses; only PAUSED to STARTED resumes, so leaving pause for
			// another state keeps scheduling paused.
			if(to == RaceState.PAUSED) {
				PauseScheduler();
			}else if(from == RaceState.PAUSED && to == RaceState.STARTED) {
				ResumeScheduler();
			}
		}
		
		public void StartMeteo(){
			Initialize();
			// Half the time wetness is seeded between 0 and 0.7; otherwise wet keeps its current
			// value.
			if(UnityEngine.Random.Range(0,2) == 0){
				wet = UnityEngine.Random.Range(0,0.7f);
			}
			// The parameterless MeteoEvent carries no configuration and serves only to draw the
			// first real event by weight among heavy rain, light rain and sun.
			new MeteoEvent().nextEvent.Invoke();
			StartCoroutine(UpdateCondition());
			
		}
		
		private IEnumerator UpdateCondition(){
			while (true){
				// With no race manager it waits one frame and then carries on to the checks below
				// in the same pass.
				if(!IxvoZo.SceneSingleton<RaceManagerialManager>.IsInstanced()){
					yield return new WaitForEndOfFrame ();
				}
				if(!paused){
					if(IxvoZo.SceneSingleton<RaceManagerialManager>.Instance.CurrentState ==  RaceState.STARTED || IxvoZo.SceneSingleton<RaceManagerialManager>.Instance.CurrentState ==  RaceState.ENDING){
						float tt = IxvoZo.SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime;
						// A PlaybackTime of zero is treated as 1 so the division works; for
						// example, refresh 10 at PlaybackTime 2 waits 5 seconds.
						tt = (tt ==0)?1:tt;
						yield return new WaitForSeconds(config.wetConf.refresh/tt);
						if(currEvent != null){
							// Example: wet 0.95 with wetDelta 0.1 clamps to 1.
							wet = Mathf.Clamp(_wet+ currEvent.wetDelta,0,1);
							
						}
					}else{
						yield return new WaitForEndOfFrame ();
					}
				}else{
					yield return new WaitForEndOfFrame ();
				}
				
			}
		}
		
		/// <summary>
		/// Access singleton instance through this propriety.
		/// </summary>
		public static MeteoEventSystem Instance
		{
			get
			{
				// Once applicationIsQuitting is set, returns null instead of creating a new
				// object.
				if (applicationIsQuitting) {
					Debug.LogWarning("[Singleton] Instance '"+ typeof(MeteoEventSystem) +
					                 "' already destroyed on application quit." +
					                 " Won't create again - returning null.");
					return null;
				}
				
				lock(_lock)
				{
					if (_instance == null)
					{
						_instance = (MeteoEventSystem) FindObjectOfType(typeof(MeteoEventSystem));
						
						// When duplicates exist, it logs and returns the found one without the
						// initialization below.
						if ( FindObjectsOfType(typeof(MeteoEventSystem)).Length > 1 )
						{
							Debug.LogError("[Singleton] Something went really wrong " +
							               " - there should never be more than 1 singleton!" +
							               " Reopenning the scene might fix it.");
							return _instance;
						}
						
						if (_instance == null)
						{
							GameObject singleton = new GameObject();
							_instance = singleton.AddComponent<MeteoEventSystem>();
							singleton.name = "(singleton) "+ typeof(MeteoEventSystem).ToString();
						}
					}
					// Makes Instance usable before Awake has run, for example from event
					// constructors.
					if(!_instance.initialized){
						_instance.Initialize();
					}
					return _instance;
				}
			}
		}
		
		public static bool IsInstanced (){
			return _instance != null;
		}
		
		/// <summary>
		/// The first instance keeps itself and initializes through base.Awake; a later duplicate
		/// destroys its own GameObject.
		/// </summary>
		protected override void Awake(){
			if (_instance == null)
			{
				base.Awake();
				_instance = gameObject.GetComponent<MeteoEventSystem>();
			}else{
				Destroy(gameObject);
				
			}
		}
		
		protected override void OnDestroy ()
		{
			StopAllCoroutines();
			// Clearing the static reference lets a later component become the singleton.
			_instance = null;
		}
		
		/// <summary>
		/// Draws a compound from a pool chosen by wetness band; repeated entries weight the draw,
		/// so at wet 0.55 FullWet comes out 3 times in 5. The int Random.Range excludes its upper
		/// bound, so the index is always valid.
		/// </summary>
		public Tyres GetBestTyreForCondition(PrineFen.Teams.ITeam t){
			CompoundType typeTyre = CompoundType.Soft;
			CompoundType[] types;
			if(wet >0.6f){//pioggia
				types = new CompoundType[] { CompoundType.FullWet };
			}else if(wet > 0.5f){
				types = new CompoundType[] { CompoundType.FullWet,CompoundType.FullWet,CompoundType.FullWet, CompoundType.Medium,CompoundType.Soft };
			}else if(wet >= 0.4f){ //meteo incerto
				types = new CompoundType[] { CompoundType.FullWet, CompoundType.Soft};
			}else if(wet >= 0.3f){ //meteo incerto
				types = new CompoundType[] { CompoundType.Soft, CompoundType.Soft, CompoundType.Medium, CompoundType.Hard };
			}else if(wet >= 0.2f){ //meteo incerto
				types = new CompoundType[] { CompoundType.Soft, CompoundType.Soft, CompoundType.Soft,CompoundType.Medium, CompoundType.Hard};
			}else if(wet >= 0.1f){ //meteo incerto
				types = new CompoundType[] { CompoundType.Soft, CompoundType.Soft, CompoundType.Soft,CompoundType.Medium, CompoundType.Hard};
			}else{ //sole
				types = new CompoundType[] { CompoundType.Soft, CompoundType.Soft, CompoundType.Soft, CompoundType.Medium, CompoundType.Hard};
			}
			
			typeTyre = types[UnityEngine.Random.Range (0,types.Length)];
			return TyresFactory.Make(  typeTyre, t);
		}
		
		/// <summary>
		/// Bands overlap: at wet 0.45 both Hard and Medium pass, and compounds not listed count as
		/// good in any weather.
		/// </summary>
		public bool IsTyresGoodForCondition(CompoundType type){
			bool result=true;
			
			switch (type) {
			case CompoundType.FullWet:
				result = wet >=.6f;
				break;
			case CompoundType.Hard:
				result = wet >= .4f && wet < .6f;
				break;
			case CompoundType.Medium:
				result = wet >= .3f && wet < .5f;
				break;
			case CompoundType.Soft:
				result = wet < .3f;
				break;
			default:
				result = true;
				break;
			}
			return result;
		}
		
		#endregion
	}
}
