using UnityEngine;

public class Events_caller : MonoBehaviour {

    void Start() {
        // Needs a scene object named "Event_Tracer" carrying Event_tracer; otherwise this line
        // throws.
        Event_tracer obj = GameObject.Find("Event_Tracer").GetComponent<Event_tracer>();
        obj.MoreGames();
        obj.GameStart();
        obj.Gameended();
        obj.LevelComplete();
        obj.LevelFailed();
    }

	void Update () {
	
	}
}
