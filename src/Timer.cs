using UnityEngine;

/// <summary>
/// Counts the level's time limit down while canCount is set; at zero the level fails.
/// </summary>
public class Timer : ALRORIOSingleton<Timer>
{
	public bool canCount;
	public float TimeLeft;
	public UILabel TimerLabel;

	public void ResetTimer()
	{
		TimeLeft = LevelManager.I.CurrentLevelSettings.TimeToCompleteLevel;
	}

	public void ToggleTimer(bool isEnabled)
	{
		canCount = isEnabled;
		TimerLabel.enabled = isEnabled;
	}

	void Update()
	{
		if (!canCount)
		{
			return;
		}

		TimeLeft -= Time.deltaTime;
		if (TimeLeft <= 0)
		{
			TimeLeft = 0;
			canCount = false;
			GameManager.I.LevelFailed();
		}
		TimerLabel.text = Mathf.CeilToInt(TimeLeft).ToString();
	}
}
