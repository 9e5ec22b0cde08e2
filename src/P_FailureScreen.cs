using UnityEngine;

public class P_FailureScreen : GuiALRORIO<P_FailureScreen> 
{

    /// <summary>
    /// Go to main menu.
    /// </summary>
    public void MainMenu()
    {
        Application.LoadLevel("MainMenu");
    }

    /// <summary>
    /// Go to vehicle selection.
    /// </summary>
    public void VehicleSelection()
    {
        Application.LoadLevel("VehicleSelection-Domm");
    }

    /// <summary>
    /// Go to level selection.
    /// </summary>
    public void LevelSelection()
    {
        // Shows the level-selection panel in the current scene rather than loading a scene.
        PanelTween.ShowGuis(P_LevelSelection.PT);
    }

    /// <summary>
    /// Retry the level.
    /// </summary>
    public void Retry()
    {
        // Retry goes through P_LevelSelection instead of loading a scene by name.
        P_LevelSelection.I.ReloadLevel();
    }
}
