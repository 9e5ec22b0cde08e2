/*
 * Shows one level button as playable or locked based on saved PlayerPrefs keys, and shows its
 * saved high score when nonzero; clicks hand the level number to the level selection panel.
 */
using UnityEngine;  

public class LevelButton : MonoBehaviour
{
    public int LevelNumber;
    public string LevelMessage;
    public bool IsUnlocked;
	public int LevelScore;

    public UILabel LevelScoreLabel;
    public UILabel HighScoreTitleLabel;

    public void Start()
    {
        UpdateGui();
    }

    public void LoadLevel()
    {
        P_LevelSelection.I.LoadLevel(LevelNumber);
    }

    public void UpdateGui()
    {
        // Only the key's presence matters: for LevelNumber 3 the key is "Level3", whatever value
        // it holds.
        if (PlayerPrefs.HasKey("Level" + LevelNumber))
        {
            IsUnlocked = true;
            EnableLevel();
        }
        else
        {
            DisableLevel();
        }
    }

    public void EnableLevel()
    {
        this.GetComponent<UIButton>().isEnabled = true;
        GetComponentInChildren<UILabel>().enabled = true;
        SetLevelScoreGUI();
    }

    public void SetLevelScoreGUI()
    {
        // The score key has a space, e.g. "ScoreForLevel 3"; a missing key reads as 0, leaving the
        // labels unchanged.
        LevelScore = PlayerPrefs.GetInt("ScoreForLevel " + LevelNumber);
        if(LevelScore != 0)
        {
            LevelScoreLabel.text = LevelScore.ToString();
            HighScoreTitleLabel.enabled = true;
        }
    }

    public void DisableLevel()
    {
        this.GetComponent<UIButton>().isEnabled=false;
        GetComponentInChildren<UILabel>().enabled = false;
        HighScoreTitleLabel.enabled = false;
    }
}
