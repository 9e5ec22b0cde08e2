/*
 * Main menu buttons either open one of the two configured URLs or start play by reporting it,
 * showing the loading panel and then loading the vehicle selection scene.
 */
using UnityEngine;
using System.Collections;

public class MainMenuManager : MonoBehaviour 
{
    public string MoreGamesURL;
    public string FaceBookURL;

    public GameObject LoadingScreenObject;
    public GameObject MainMenuObject;

    public void FaceBook()
    {
        Application.OpenURL(FaceBookURL);
    }

    public void StartGame()
    {
        MobilePlus.I.GameplayStarted();
        StartCoroutine(LoadingScreen());
    }

    public IEnumerator LoadingScreen ()
    {
        LoadingScreenObject.SetActive(true);
        MainMenuObject.SetActive(false);
        // The delay uses scaled time, so it stalls while Time.timeScale is 0.
        yield return new WaitForSeconds(1.5f);
        Application.LoadLevel("VehicleSelection-Domm");
    }

    public void MoreGames()
    {
        Application.OpenURL(MoreGamesURL);
    }
}
