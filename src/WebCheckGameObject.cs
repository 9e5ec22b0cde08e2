/*
 * Reads the host page's address and turns off outbound promotion when that address contains any
 * entry of DomainsToIgnore. Awake stores the host name in DomainName when CheckSiteURL is set.
 * Start collects the objects tagged MoreGames and SponsorBranding and then runs CheckDomains,
 * which must come after those lookups. DomainName and GameName are inserted into the query strings
 * of the preloader and logo links.
 */
using System;
using System.Linq;
using UnityEngine;

public class WebCheckGameObject : MonoBehaviour
{
    public string DomainName;

    public string GameName;

    public string[] DomainsToIgnore = new[]
    {
        "id.net",
    };

    public GameObject[] MoreGames,
        Scale;

    public bool CheckSiteURL;

    private bool CanClick = true;

    public void Awake()
    {
        
        ResolvePageAddress();
    }

    public void Start()
    {
        MoreGames = GameObject.FindGameObjectsWithTag("MoreGames");
        Scale = GameObject.FindGameObjectsWithTag( "SponsorBranding" );
        CheckDomains();
    }

    public void CheckDomains()
    {
        foreach ( string s in DomainsToIgnore )
        {
            // Plain substring test on the whole address, so an ignored domain matches anywhere in
            // it, including the path.
            if ( Application.absoluteURL.Contains( s ) )
                DisableAllMoreGamesButtons();
        }
        foreach ( string s in DomainsToIgnore )
        {
            if ( !Application.absoluteURL.Contains( s ) )
                continue;
            // Blocks ClickedPreLoader, ClickedMoreGames, ClickedLogo and IdnetLink; FaceBook and
            // ClickedGoogle still open their links.
            CanClick = false;
        }
        
    }
    public void ResolvePageAddress()
    {
        if ( CheckSiteURL == false )
            return;

        // The Uri constructor throws on an empty or relative address.
        var uri = new Uri( Application.absoluteURL );
        SetPageAddress( uri.Host );
    }

    public void SetPageAddress( string address )
    {
        DomainName = address;
    }

    public void ClickedPreLoader()
    {
        if ( !CanClick )
            return;
        Application.OpenURL( "http://www.games-portal.example/?utm_source=" + DomainName + "&utm_medium=g_preloader&utm_campaign=" + GameName );
    }

    public void ClickedMoreGames()
    {
        if ( !CanClick )
            return;
        MobilePlus.I.ClickedMoreGames();
    }

    public void ClickedLogo()
    {
        if (!CanClick)
            return;

        Application.OpenURL("http://www.games-portal.example/?utm_source=" + DomainName + "&utm_medium=g_menulogo&utm_campaign=" + GameName);
    }

    public void FaceBook()
    {
        Application.OpenURL( "https://www.facebook.com/pages/Sample-Studio/000000000000000" );
    }

    public void IdnetLink()
    {
        if ( !CanClick )
            return;
        Application.OpenURL( "http://www.id.net" );
    }
    
    public void ClickedGoogle()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=SampleStudio");
    }

    public void DisableAllMoreGamesButtons()
    {
        foreach ( GameObject more in MoreGames )
        {
            more.SetActive(false);
            
        }

        foreach (GameObject branding in Scale)
        {
            // Branding objects stay active; only their UIButtonScale, if present, is disabled.
            if (branding.GetComponent<UIButtonScale>())
                branding.GetComponent<UIButtonScale>().enabled = false;
        }
    }

    
}
