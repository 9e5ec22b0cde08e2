/*
 * On scene start, fades out all GUIs and brings in the vehicle selection and menu panels on the
 * upgrade tab. It then marks the current vehicle unlocked, checks the starting currency, refreshes
 * the selection GUI and caps the frame rate at 30.
 */
using UnityEngine;
using KGFUtils;
using KGFUtils.Settings;

public class VehicleSelectionSceneManager : ALRORIOSingleton<VehicleSelectionSceneManager> {

    public VehicleSelection vehicleSelection;
   
    public  void Start()
    {
        GuiManager.I.FadeOutAll();
        GuiManager.I.FadeInAShitTone(P_VehicleSelection.PT, P_MenuScreen.PT);
        P_MenuScreen.I.UpgradeTab();
        vehicleSelection.CurrentVehicle.GetComponent<BaseVehicle>().IsUnlocked = true;
        CurrencyManager.I.CheckInitialCurrency();
        SaveAndLoadSystem.LoadMoney();
        P_VehicleSelection.I.UpdateGUI();

        Application.targetFrameRate = 30;

      
    }
}
