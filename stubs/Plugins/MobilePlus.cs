// Stand-in for the publisher SDK's game hook: logs gameplay events and opens its more-games page.
using UnityEngine;

public class MobilePlus : ALRORIOSingleton<MobilePlus>
{
	public string MoreGamesUrl = "";

	public void GameplayStarted()
	{
		Debug.Log("MobilePlus: GameplayStarted");
	}

	public void LevelStarted()
	{
		Debug.Log("MobilePlus: LevelStarted");
	}

	public void LevelComplete()
	{
		Debug.Log("MobilePlus: LevelComplete");
	}

	public void LevelFailed()
	{
		Debug.Log("MobilePlus: LevelFailed");
	}

	public void GameComplete()
	{
		Debug.Log("MobilePlus: GameComplete");
	}

	public void ClickedMoreGames()
	{
		Application.OpenURL(MoreGamesUrl);
	}
}
