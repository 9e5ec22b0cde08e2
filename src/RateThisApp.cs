/*
 * A rating popup that reads the saved "Rated" flag at start. A first 4 or 5 star rating earns
 * money, and any good rating saves the flag and opens the store page. A lower choice shows an
 * apology and resets the played-levels counter. Continue restores normal time scale and shows the
 * HUD again.
 */
using UnityEngine;

public class RateThisApp : GuiALRORIO<RateThisApp> {

    public UILabel RatingLabel;
    public string ContactEmail;
    public bool HasBeenRated = false;
    public string ItunesID;

    public UIPopupList RatingList;

    public void Start () {
        HasBeenRated = SaveAndLoadSystem.GetBool("Rated");

    }

    public void RateApp()
    {
        // Only 4 or 5 stars pay out (4000 or 5000), once, and save the rated flag; other values
        // count as poor.
        if (RatingList.value == "4 Star" || RatingList.value == "5 Star")
        {
            // A repeat good rating still saves the flag and redirects, but adds no money.
            if (!HasBeenRated)
            {
                switch (RatingList.value)
                {
                    case "4 Star":
                        CurrencyManager.I.AddMoney(4000);
                        break;
                    case "5 Star":
                        CurrencyManager.I.AddMoney(5000);
                        break;
                }
            }
            SaveAndLoadSystem.SetBool("Rated", true);
            HasBeenRated = true;

            Redirect();
        }
        else
        {
            PoorRating();
        }

    }

    public void PoorRating()
    {
        RatingLabel.text = "We're sorry you feel that way \n Please tell us how we can do better";
        GameManager.I.LevelsPlayedConcurrently = 0;
    }

    public void Redirect()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
    }

    public void Continue()
    {
        // Time scale is set back to 1 so the game runs again.
        Time.timeScale = 1f;
        PanelTween.ShowGuis(P_HUD.PT);
    }
}
