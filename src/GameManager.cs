/*
 * Runs the level lifecycle across the game's singletons. Start shows the level-selection panel and
 * caps the frame rate. LevelStarted, LevelCompleted, LevelFailed and GameCompleted each switch
 * panels through PanelTween.ShowGuis, which fades every other panel out. They also turn player
 * input, fuel, timer, minimap, traffic and missiles on or off to suit the new state. The two
 * counters persist between levels and drive the rating prompt.
 */
using UnityEngine;

public class GameManager : ALRORIOSingleton<GameManager>
{
    public enum GameMode
    {
        Parking,
        Racing,
        Destruction,
        PoliceChase,
        Checkpoints
    }

    /// <summary>
    /// Incremented on each level start and never reset here, so it counts all starts this session.
    /// </summary>
    public int LevelsPlayedConcurrently;
    public int AddCounter;


    public GameMode SelectedGameMode;

    public void Start()
    {
        PanelTween.ShowGuis(P_LevelSelection.PT);
        SetFPS();
    }

    public void SetFPS()
    {
        // Caps rendering at 30 frames per second.
        Application.targetFrameRate = 30;
    }

    public void LevelStarted()
    {
        MobilePlus.I.LevelStarted();

        P_LevelSelection.I.SetMoneyLabel();
        // Requires the main camera to have a child named Arrow carrying LookAtEndZone; otherwise
        // this line throws.
        Camera.main.transform.FindChild("Arrow").GetComponent<LookAtEndZone>().SetTarget(
            LevelCreatorTool.I.EndOfLevel.transform);

        AddCounter++;
        LevelsPlayedConcurrently++;
        P_HUD.I.ToggleMiniMap(LevelManager.I.CurrentLevelSettings.MiniMapEnabled);
        PanelTween.ShowGuis(P_HUD.PT);
     
            ScoreManager.I.ToggleScore(true);
     
        PlayerController.I.ResetPlayersStats();
        PlayerController.I.GetComponent<ObjectivePickUp>().Start();
        ParkingManager.I.ToggleParkingSpot();
        ParkingManager.I.Reset();
        StartCoroutine(P_HUD.I.ShowParkingMessage());
        PlayerController.I.ToggleUserInput(true);
        // A limit of zero or less means the level is untimed, so the timer is neither reset nor
        // run.
        if (LevelManager.I.CurrentLevelSettings.TimeToCompleteLevel > 0)
        {
            Timer.I.ResetTimer();
        }
        Timer.I.ToggleTimer(LevelManager.I.CurrentLevelSettings.TimeToCompleteLevel>0);
        // Only runs from the level with index 5 onwards.
        if (P_LevelSelection.I.CurrentActiveLevel >= 5)
        {
            GameProtection.I.CheckIsSiteBlocked();
        }

        // From the eighth start onward, until the app is rated, the game is paused by zeroing the
        // time scale. The rating panel then replaces the HUD shown just above, because ShowGuis
        // fades all other panels out.
        if (LevelsPlayedConcurrently >= 8 && !RateThisApp.I.HasBeenRated)
        {
            Time.timeScale = 0;
            PanelTween.ShowGuis(RateThisApp.PT);
        }
    }

    public void LevelCompleted()
    {
        MobilePlus.I.LevelComplete();
        MissileAvoidance.I.StopMissiles();
        LevelCreatorTool.I.ToggleTrafficAI(false);
        P_LevelSelection.I.SetMoneyLabel();
        P_HUD.I.ToggleMiniMap(false);
            ScoreManager.I.ToggleScore(false);
        ScoreManager.I.SetScore();
        P_HUD.I.MoneyLabel.text = CurrencyManager.I.CurrentMoney.ToString();
        PlayerController.I.ToggleUserInput(false);
        PlayerController.I.Fuel.ToggleFuel(false);
        P_LevelSelection.I.UpdateLevelGui();
        
        PanelTween.ShowGuis(P_SuccessScreen.PT);
        Timer.I.canCount = false;

        // When the current level index equals the level count, the game is treated as finished.
        // GameCompleted's ShowGuis then replaces the success screen with the completed screen.
        if (P_LevelSelection.I.CurrentActiveLevel == LevelManager.I.Levels.Length)
        {
            GameCompleted();
        }
        else
        {
            PanelTween.ShowGuis(P_SuccessScreen.PT);
        }
    }

    /// <summary>
    /// Mirrors the clean-up in LevelCompleted but also hides the parking spot. It shows the failure
    /// screen instead and does not touch score or level progress.
    /// </summary>
    public void LevelFailed()
    {
        P_LevelSelection.I.SetMoneyLabel();
        MissileAvoidance.I.StopMissiles();
        LevelCreatorTool.I.ToggleTrafficAI(false);
        ParkingManager.I.ToggleParkingSpot(false);


        MobilePlus.I.LevelFailed();

        P_HUD.I.ToggleMiniMap(false);

        PanelTween.ShowGuis(P_FailureScreen.PT);
        PlayerController.I.ToggleUserInput(false);
        PlayerController.I.Fuel.ToggleFuel(false);
        Timer.I.canCount = false;
    }

    public void GameCompleted()
    {
        MobilePlus.I.GameComplete();
        P_HUD.I.ToggleMiniMap(false);
        PanelTween.ShowGuis(P_GameCompletedScreen.PT);
    }
}
