/*
 * Switches between the upgrade, paint and wheel tabs of the vehicle menu: the clicked tab's button
 * is set disabled and the other two normal, then GuiManager fades out every panel before fading in
 * vehicle selection, the chosen tab's panel and this menu.
 */
using UnityEngine;

public class P_MenuScreen : GuiALRORIO<P_MenuScreen>
{
	public UIButton upgradeTab, paintTab, wheelTab;

	public PanelTween lastTabClicked;

	private void Start()
	{
		// Paint and wheel tabs start with their colliders off, so only the upgrade tab takes
		// clicks until something turns them back on.
		wheelTab.GetComponent<BoxCollider>().enabled = false;
		paintTab.GetComponent<BoxCollider>().enabled = false;
	}

	public void UpgradeTab()
	{
		upgradeTab.SetState(UIButtonColor.State.Disabled, true);
		paintTab.SetState(UIButtonColor.State.Normal, true);
		wheelTab.SetState(UIButtonColor.State.Normal, true);

		// Remembers the panel of the tab opened last.
		lastTabClicked = P_UpgradesScreen.PT;

		GuiManager.I.FadeOutAll();
		GuiManager.I.FadeInAShitTone(P_VehicleSelection.PT, P_UpgradesScreen.PT, P_MenuScreen.PT);
	}

	public void PaintTab()
	{
		upgradeTab.SetState(UIButtonColor.State.Normal, true);
		paintTab.SetState(UIButtonColor.State.Disabled, true);
		wheelTab.SetState(UIButtonColor.State.Normal, true);

		lastTabClicked = P_PaintScreen.PT;

		GuiManager.I.FadeOutAll();
		GuiManager.I.FadeInAShitTone(P_VehicleSelection.PT, P_PaintScreen.PT, P_MenuScreen.PT);
	}

	public void WheelsTab()
	{
		upgradeTab.SetState(UIButtonColor.State.Normal, true);
		paintTab.SetState(UIButtonColor.State.Normal, true);
		wheelTab.SetState(UIButtonColor.State.Disabled, true);

		lastTabClicked = P_WheelsScreen.PT;

		GuiManager.I.FadeOutAll();
		GuiManager.I.FadeInAShitTone(P_VehicleSelection.PT, P_WheelsScreen.PT, P_MenuScreen.PT);
	}
}
