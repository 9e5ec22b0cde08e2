/*
 * Loads scene index 2 in the background while a slider shows progress, then holds activation until
 * the player presses continue.
 */
using UnityEngine;
using System.Collections;

public class P_LoadPlayScene : GuiALRORIO<P_LoadPlayScene>
{
    public UISlider LoadingBar;
    public GameObject ContinueButton;
    public GameObject LoadingScreen;
    public GameObject HudScreen;

    public AsyncOperation async;

    public void Start()
    {
        PanelTween.ShowGuis(PT);
        ContinueButton.SetActive(false);
        StartCoroutine(UpdateLoadingBar());
    }

    public void ShowContinueButton()
    {
        ContinueButton.SetActive(true);
    }

    public void Continue()
    {
        LoadingScreen.SetActive(true);
        HudScreen.SetActive(false);
        // Lets the held scene finish loading and replace the current one.
        async.allowSceneActivation = true;
    }

    public IEnumerator UpdateLoadingBar()
    {
        async = Application.LoadLevelAsync(2);
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        async.allowSceneActivation = false;

        // Unity stops reporting progress at 0.9 while allowSceneActivation is false, so waiting
        // for 1.0 would never end.
        while (async.progress < 0.9f)
        {
            LoadingBar.value = async.progress;
            yield return null;
        }
        LoadingBar.gameObject.SetActive(false);
        ShowContinueButton();

        Debug.Log(async.progress);

        LoadingBar.value = async.progress;
    }
}
