using UnityEngine;
using KGFUtils;
using KGFUtils.Settings;

public class VehicleSelectionSceneManager : ALRORIOSingleton<VehicleSelectionSceneManager> {

    public VehicleSelection vehicleSelection;
   
    /// <summary>
    /// Menu start: marks the current vehicle unlocked so at least one is always usable.
    /// </summary>
    public  void Start()
    {
        ALRORIOSingleton<GuiManager>.I.FadeOutAll();
        ALRORIOSingleton<GuiManager>.I.FadeInAShitTone(P_VehicleSelection.PT, P_MenuScreen.PT);
        ALRORIOSingleton<P_MenuScreen>.I.UpgradeTab();
        vehicleSelection.CurrentVehicle.GetComponent<BaseVehicle>().IsUnlocked = true;
        CurrencyManager.I.CheckInitialCurrency();
        // The returned value is discarded here.
        SaveAndLoadSystem.LoadMoney();
        ALRORIOSingleton<P_VehicleSelection>.I.UpdateGUI();

        // Caps the menu at 30 frames per second.
        Application.targetFrameRate = 30;

      
    }
}
