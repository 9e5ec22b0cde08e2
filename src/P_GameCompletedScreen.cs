/*
 * Completion screen whose two working buttons load the vehicle selection or main menu scene; its
 * other handlers have empty bodies.
 */
using UnityEngine;
public class P_GameCompletedScreen : GuiALRORIO<P_GameCompletedScreen> 
{
    public void VehicleSelection()
    {
        Application.LoadLevel("VehicleSelection-Domm");
    }

    public void MainMenu()
    {
        Application.LoadLevel("MainMenu");
    }

    public void FaceBook()
    {

    }

    public void GiveCashForCompletingGame()
    {
    }

    public void ShowGame()
    {
    }

    public void FaceBookShare()
    {
    }
	
}
