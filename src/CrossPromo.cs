/*
 * Fetches a JSON list of adverts, then keeps rotating one banner image across every UITexture in
 * ImageTexture. Start hides the textures, downloads the list from Url_Android, picks a random
 * starting index and launches CR_ShowAdverts, which every TimeToNextAd seconds asks NextAdvert to
 * fetch its image. The download callback swaps the texture in and advances CurrentAdvertIndex only
 * on success, so afterwards CurrentAdvert is the advert whose picture is shown and
 * ClickedCrossPromoLink opens its link.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class CrossPromo : MonoBehaviour {

    public string Url_IOS;
    public string Url_Android;
    public string Url_Web;

    public int TimeToNextAd;


    public Advert[] Adverts;
    public UITexture[] ImageTexture;

    public int CurrentAdvertIndex;


    public Advert CurrentAdvert
    {
        get { return Adverts[CurrentAdvertIndex]; }
    }

    public Advert NextAdvert
    {
        // Index one past the current one, wrapping to 0 at the end (index 2 of 3 gives 0); reading
        // it does not change CurrentAdvertIndex.
        get { return Adverts[Cycle(CurrentAdvertIndex, Adverts.Length)]; }
    }

    //If the image is clicked on it will open up the url
    public void ClickedCrossPromoLink()
    {
        Application.OpenURL(CurrentAdvert.UrlLink);
    }

    public IEnumerator Start()
    {
        // Passing null hides every texture and releases any old one before the advert list exists.
        UpdateNguiAdvert(null);
        var www = new WWW(Url_Android);
        yield return www;
        Adverts =
            new JsonSerializerWrapper().DeserializeFromString<Advert[]>(www.text);

        CurrentAdvertIndex = Random.Range( 0, Adverts.Length );
        StartCoroutine(CR_ShowAdverts());
    }
    
    private IEnumerator CR_ShowAdverts()
    {
        while (true)
        {
            // No advert is fetched while the HUD panel tween reports visible, and this is
            // rechecked every 10 seconds.
            while ( P_HUD.PT.IsVisible ) 
                yield return new WaitForSeconds( 10 );

            // The TimeToNextAd wait below starts as soon as the download is launched, not when it
            // finishes.
            NextAdvert.DownloadAdImage( this, ( www ) =>
                {
                    UpdateNguiAdvert( www );
                    // A failed or rejected image leaves the index unchanged, so the same
                    // NextAdvert is tried again on the next round.
                    if ( www == null )
                    {
                        Debug.Log( "AdvertSpecs disabled" );
                        return;
                    }
                    CurrentAdvertIndex = Cycle( CurrentAdvertIndex, Adverts.Length );
                } );
            yield return new WaitForSeconds( TimeToNextAd );
        }
    }
	
    private int Cycle(int currentAdvertIndex, int arrayLength)
    {
        return ++currentAdvertIndex >= arrayLength ? 0 : currentAdvertIndex;
    }
    
    private void UpdateNguiAdvert(WWW www)
    {
        bool validData = www != null && www.texture != null;

        foreach (UITexture tex in ImageTexture)
        {
            tex.gameObject.SetActive(validData);
            if (tex.mainTexture != null)
            {
                DestroyImmediate(tex.mainTexture, true);
            }
            if (validData)
            {
                tex.mainTexture = www.texture;
            }
        }

        Resources.UnloadUnusedAssets();
    }

    [Serializable]
    public class Advert
    {
        public string ImageLink;
        public string UrlLink;

        public void DownloadAdImage( MonoBehaviour monoBehaviour, Action<WWW> advertReady )
        {
            monoBehaviour.StartCoroutine( CR_DownloadAdImage( advertReady ) );
        }

        IEnumerator CR_DownloadAdImage( Action<WWW> advertReady )
        {
            var www = new WWW( ImageLink );
            yield return www;

            if ( !String.IsNullOrEmpty( www.error ) )
            {
                advertReady( null );
                yield break;
            }

            www.texture.name += " AdvertSpecs Ad: " + ImageLink;

            // Textures 8 pixels wide or narrower, or adverts with no UrlLink, count as unusable;
            // the texture is destroyed here because the callback receives null and never holds a
            // reference to it.
            if ( www.texture.width <= 8 || String.IsNullOrEmpty( UrlLink ) )
            {
                UnityEngine.Object.DestroyImmediate( www.texture );
                advertReady( null );
            }
            else
            {
                advertReady( www );
            }
        }
    }
}
