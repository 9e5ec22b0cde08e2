/*
 * Back shows the vehicle selection, upgrades and menu panels; the init callback only logs and coin
 * buying has an empty body.
 */
using UnityEngine;

public class P_Store : GuiALRORIO<P_Store>
{
    public void Start()
    {

    }

    public void OnStoreWasInit()
    {
        Debug.Log("Store Was Init");
    }

    public void BuyCoinPack()
    {
    }


    public void Back()
    {
        PanelTween.ShowGuis(P_VehicleSelection.PT, P_UpgradesScreen.PT, P_MenuScreen.PT);
    }
}
