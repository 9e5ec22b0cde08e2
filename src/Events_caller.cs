/*
 * On start, finds the object named Event_Tracer and fires five tracer events in a fixed order.
 */
using UnityEngine;

public class Events_caller : MonoBehaviour {

    void Start() {
        Event_tracer eventTracer = GameObject.Find("Event_Tracer").GetComponent<Event_tracer>();
        eventTracer.MoreGames();
        eventTracer.GameStart();
        eventTracer.Gameended();
        eventTracer.LevelComplete();
        eventTracer.LevelFailed();
    }

	void Update () {
	
	}
}
