/*
 * Debug component that on Start logs each meteo event as it begins and starts the meteo system. It
 * also adds a RaceEventSystem to its own GameObject, starts it and fires a tyre puncture event at
 * once. While meteo debugging is on, every frame logs the current meteo event, wet state and wet
 * level.
 */
using DradeVio.EventSystem;
using UnityEngine;

public class EventSystemTester: MonoBehaviour
{
    public bool debugMeteo = true;
    public bool debugRace = true;


    private void Start()
    {
        if (debugMeteo) 
        {
            MeteoEventSystem.Instance.startEvent += (MeteoEvent ipEvent) =>
            {
                Debug.Log(ipEvent.eventType + " : " + ipEvent.wetDelta);
            };

            MeteoEventSystem.Instance.StartMeteo();
            

            Debug.Log("Start meteo event :" + MeteoEventSystem.Instance.currEvent.eventName);
        }

        if (debugRace)
        {
            RaceEventSystem ies = this.gameObject.AddComponent<RaceEventSystem>();
            ies.StartRaceEventSystem();

            new TyrePunctureEvent(ies, 0).Invoke();
        }
        

        
    }


    private void Update()
    {
        if (debugMeteo) 
        {
            Debug.Log(
                MeteoEventSystem.Instance.currEvent
                + " "
                + MeteoEventSystem.Instance.wetState + ":"
                + MeteoEventSystem.Instance.wet.ToString("0.00")
                );
        }
   

    }
}
