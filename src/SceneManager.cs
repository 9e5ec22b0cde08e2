/*
 * LoadLevel loads a scene in the mode set in the inspector. ClickedSponsor opens the configured
 * URL.
 */
using System;
using UnityEngine;

public class SceneManager : MonoBehaviour
{
    [Serializable]
    public enum SceneLoadType
    {
        Instant,
        Async,
        Additive
    }

    public string SponsorURL;
    public SceneLoadType TypeOfSceneLoading;
    public string sceneName;

    public void LoadLevel()
    {
        switch (TypeOfSceneLoading)
        {
            case SceneLoadType.Instant:
                Application.LoadLevel(sceneName);
                break;
            case SceneLoadType.Async:
                // This mode loads the scene at build index 1 and ignores sceneName.
                Application.LoadLevel(1);
                break;
            case SceneLoadType.Additive:
                // The named scene is added while the current scene's objects stay loaded.
                Application.LoadLevelAdditive(sceneName);
                break;
        }
    }

    public void ClickedSponsor()
    {
        Application.OpenURL(SponsorURL);

    }
}
