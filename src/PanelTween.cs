/*
 * Fades an NGUI UIPanel's alpha with TweenAlpha tweens. Each instance survives scene loads and
 * re-fetches its panel after every load. Every fade first disables the tween it started before, so
 * only the newest fade drives alpha. The static ShowGuis fades every PanelTween out, then fades
 * the requested ones back in.
 */
using UnityEngine;

public class PanelTween : ALRORIO
{

    #region variables


    /// <summary>
    /// Default fade duration in seconds.
    /// </summary>
    private const float TRANSITION_SPEED = 0.7f;

    private UIPanel panel;
    private TweenAlpha ta;

    #endregion variables

    #region properties

    public bool IsVisible
    {
        // A panel in the middle of fading out still counts as visible until its alpha reaches
        // exactly 0.
        get { return panel.alpha > 0; }
    }

    float Alpha
    {
        get { return panel.alpha; }
        set { panel.alpha = value; }
    }

    #endregion properties


    #region Life Cycle

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(this);
        panel = GetComponent<UIPanel>();
        // Panels start fully hidden.
        SetAlpha(0);
    }

    void OnLevelWasLoaded()
    {
        // Refreshes the cached panel after each scene load.
        panel = GetComponent<UIPanel>();
    }

    #endregion Life Cycle

    #region API

    public void SetAlpha(float alpha)
    {
        StopIfRunning();
        panel.alpha = alpha;
    }

    public void FadePanelToAlpha(float targetAlpha, float time = TRANSITION_SPEED)
    {
        StopIfRunning();
        ta = UITweener.Begin<TweenAlpha>(gameObject, time);
        // Starts from the current alpha, so an interrupted fade resumes smoothly; for example 0.4
        // rises to 1 over 0.7 seconds.
        ta.from = Alpha;
        ta.to = targetAlpha;

    }

    public void FadePanelIn(float time = TRANSITION_SPEED)
    {
        StopIfRunning();
        ta = UITweener.Begin<TweenAlpha>(gameObject, time);
        if(gameObject != null)
        {
            ta.from = Alpha;
        }
    
        ta.to = 1;
    }

    public void FadePanelOut(float time = TRANSITION_SPEED)
    {
        StopIfRunning();
        ta = UITweener.Begin<TweenAlpha>(gameObject, time);
        ta.from = Alpha;
        ta.to = 0;
    }

    public void FadePanelOutIn()
    {
        SetAlpha(0);
        FadePanelIn(TRANSITION_SPEED);
    }

    void StopIfRunning()
    {
        // Disables the previous tween so it stops writing alpha alongside the new one.
        if (ta != null) ta.enabled = false;
    }

    #endregion API

    #region Static API

    public static void FadeInAShitTonne(params PanelTween[] pts)
    {
        foreach (var pt in pts)
        {
            pt.FadePanelIn(TRANSITION_SPEED);
        }
    }

    public static void FadeOutAShitTonne(params PanelTween[] pts)
    {
        foreach (var pt in pts)
        {
            pt.FadePanelOut(TRANSITION_SPEED);
        }
    }

    public static void ShowGuis(params PanelTween[] pts)
    {
        // Order matters: the later fade-in replaces the fade-out just started on the requested
        // panels. If the calls were swapped, those panels would end hidden.
        FadeAllOut();
        FadeInAShitTonne(pts);
    }

    public static void FadeAllOut()
    {
        // FindObjectsOfType returns only active objects, so panels on inactive GameObjects are not
        // faded.
        foreach (var pt in FindObjectsOfType<PanelTween>())
        {
            pt.FadePanelOut(TRANSITION_SPEED);
        }
    }

    #endregion
}
