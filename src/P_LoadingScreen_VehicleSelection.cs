/*
 * Shows the loading panel, plays the shutter tween forward, waits four seconds and then loads the
 * SetUp scene without the async path.
 */
using UnityEngine;
using System.Collections;

public class P_LoadingScreen_VehicleSelection : GuiALRORIO<P_LoadingScreen_VehicleSelection>
{
    public TweenPosition shutter;

    public IEnumerator CR_ShowLoadingScreen()
    {
        PanelTween.ShowGuis(PT);
        shutter.PlayForward();
        yield return new WaitForSeconds(4);

        Application.LoadLevel("SetUp");
    }

    public void ShowLoadingScreen()
    {
        StartCoroutine(CR_ShowLoadingScreen());
    }
}
