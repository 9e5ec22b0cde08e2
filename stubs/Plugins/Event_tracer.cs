// Stand-in for the publisher's event tracer: logs each event.
using UnityEngine;

public class Event_tracer : MonoBehaviour
{
	public void MoreGames()
	{
		Debug.Log("Event: MoreGames");
	}

	public void GameStart()
	{
		Debug.Log("Event: GameStart");
	}

	public void Gameended()
	{
		Debug.Log("Event: Gameended");
	}

	public void LevelComplete()
	{
		Debug.Log("Event: LevelComplete");
	}

	public void LevelFailed()
	{
		Debug.Log("Event: LevelFailed");
	}
}
