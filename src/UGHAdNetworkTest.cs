/*
 * Repeatedly waits RefreshTimeSeconds, then shows an interstitial or turns the banner on through
 * the Ads of the UGHAdNetwork singleton.
 */
using System.Collections;
using UnityEngine;

public class UGHAdNetworkTest : MonoBehaviour
{
    public float RefreshTimeSeconds = 5f;
    public bool ShowInterstitial = true;

    private IEnumerator Start()
    {
        while (true)
        {
            yield return new WaitForSeconds( RefreshTimeSeconds );
            // Read on each cycle, so changing ShowInterstitial at runtime switches which ad is
            // shown.
            if ( ShowInterstitial )
                UGHAdNetwork.I.Ads.ShowInterstitial();
            else
            UGHAdNetwork.I.Ads.ToggleBanner( true );

        }
    }



    private void LoadPostGameScreen()
    {
        UGHAdNetwork.I.Ads.ShowInterstitial();
    }

    private void GameOverScreen()
    {
        UGHAdNetwork.I.Ads.ShowInterstitial();
    }
}
