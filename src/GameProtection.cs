/*
 * Fetches a blocklist when the object starts, and shows a blocked-site window when the check
 * reports the game's page as blocked.
 */
using UnityEngine;

public class GameProtection : ALRORIOSingleton<GameProtection>
{
    public string FTPBlackListLocation;

    public void Start()
    {
        DownloadBlackList();
    }

    public void DownloadBlackList()
    {
        // Passes this component along with the configured location.
        ExternalLinkChecker.DownloadBlackList(this, FTPBlackListLocation);
    }

    public void CheckIsSiteBlocked()
    {
        // Relies on the list fetched by DownloadBlackList.
        if (ExternalLinkChecker.AbsoluteUrlIsBlocked())
        {
            ShowMessageWindow();
            Debug.Log("This game is being played on a site for free");
        }
    }

    public void ShowMessageWindow()
    {
        // Hides the minimap so it is not drawn over the window.
        P_HUD.I.ToggleMiniMap(false);
		PanelTween.ShowGuis(P_SiteBlockedWindow.PT);
    }

}
