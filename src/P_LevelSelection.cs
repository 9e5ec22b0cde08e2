using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Level buttons number the levels from 1; CurrentActiveLevel is the index into LevelManager.Levels.
/// A level is unlocked by the key "Level" + its number.
/// </summary>
public class P_LevelSelection : GuiALRORIO<P_LevelSelection>
{
	public List<LevelButton> Levels;
	public int CurrentActiveLevel;
	public UILabel MoneyLabel;

	protected override void Awake()
	{
		base.Awake();
		// The first level is always unlocked, also before anything is saved.
		PlayerPrefs.SetInt("Level1", 1);
	}

	public void LoadLevel(int levelNumber)
	{
		CurrentActiveLevel = levelNumber - 1;
		ReloadLevel();
	}

	public void ReloadLevel()
	{
		LevelCreatorTool.I.CreateNewLevel(LevelManager.I.CurrentLevelSettings);
		GameManager.I.LevelStarted();
	}

	/// <summary>
	/// After a level is completed: unlocks the next one and makes it current.
	/// </summary>
	public void UpdateLevelGui()
	{
		CurrentActiveLevel++;
		PlayerPrefs.SetInt("Level" + (CurrentActiveLevel + 1), 1);
		foreach (LevelButton level in Levels)
		{
			level.UpdateGui();
		}
	}

	public void SetMoneyLabel()
	{
		MoneyLabel.text = CurrencyManager.I.CurrentMoney.ToString();
	}
}
