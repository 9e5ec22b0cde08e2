using UnityEngine;

/// <summary>
/// A level's score starts at StartingScore and falls with the time taken, never below 1.
/// </summary>
public class ScoreManager : ALRORIOSingleton<ScoreManager>
{
	public int StartingScore = 1000;
	public float ScoreLostPerSecond = 10f;
	public float Score;
	public UILabel ScoreLabel;
	private bool _isCounting;

	public void ToggleScore(bool isCounting)
	{
		if (isCounting)
		{
			Score = StartingScore;
		}
		_isCounting = isCounting;
	}

	void Update()
	{
		if (_isCounting)
		{
			Score = Mathf.Max(1f, Score - ScoreLostPerSecond * Time.deltaTime);
			ScoreLabel.text = Mathf.CeilToInt(Score).ToString();
		}
	}

	/// <summary>
	/// Keeps the best score of the current level, under the key LevelButton reads.
	/// </summary>
	public void SetScore()
	{
		string key = "ScoreForLevel " + (P_LevelSelection.I.CurrentActiveLevel + 1);
		if (Mathf.CeilToInt(Score) > PlayerPrefs.GetInt(key))
		{
			PlayerPrefs.SetInt(key, Mathf.CeilToInt(Score));
		}
	}
}
