/*
 * Gives global access to the scene's panel references and swaps panels by showing one and hiding
 * another.
 */
using UnityEngine;

public class GUIManagerMainScene : MonoBehaviour {

    static GUIManagerMainScene _instance = null;
    public GameObject Menu, SuccessScreen, LoadingScreen, Hud, LevelSelection, FailureScreen,PreviousPanel;

    public static GUIManagerMainScene I
    {
        get
        {
            // Searches the scene only while nothing is cached.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(GUIManagerMainScene)) as GUIManagerMainScene;
            }
            return _instance;
        }
    }

    public void SwitchMenu( GameObject menuToFadeIn, GameObject menuToFadeOut)
    { 
        // If both arguments are the same object, it ends up hidden.
        menuToFadeIn.SetActive(true);
        menuToFadeOut.SetActive(false);
    }
}
