/*
 * Persistent singleton that fades a UI panel, loaded from a prefab, in or out, and passes
 * loading-window requests to its ScreenTransitionUI. LaunchTransition first cancels any fade in
 * progress. PrepareFade_IE then creates the panel if needed and runs Fade_IE, and afterwards
 * raises OnFadeOver before calling the caller's callback. IsInTransition marks a running fade, and
 * CancelActions relies on it to stop the fade and reset the panel.
 */
using UnityEngine;
using System.Collections;

public class ScreenTransition : MonoSingleton<ScreenTransition>
{
    public const float DefaultFadeDelay = 0.1f;

    private UIPanel ScreenContainerUI;
    private ScreenTransitionUI TransitionUIController;

    public bool IsInTransition { get; private set; }

    public event System.Action OnFadeOver;

    protected override void Awake () 
    {
        base.Awake();
        // Stops here when base Awake has marked this instance for destruction, so no UI is built
        // for it.
        if(IsMarkedForDestroy == true) return;

        // Survives scene loads, and is then parented under the InvokableBaseContainer singleton.
        DontDestroyOnLoad(gameObject);
        transform.parent = MonoSingleton<InvokableBaseContainer>.GetInstance.transform;

        ScreenContainerUI = CreateUI();        
        if(ScreenContainerUI != null)
        {
            // TransitionUIController stays null if the prefab failed to load, so the
            // loading-window methods depend on the panel existing.
            TransitionUIController = ScreenContainerUI.GetComponent<ScreenTransitionUI>();
        }
	}
	
    public void OpenLoadingWindow (string windowTitle)
    {
        TransitionUIController.OpenLoadingWindow(windowTitle);
    }

    public void OpenLoadingWindow ()
    {
        this.OpenLoadingWindow(string.Empty);
    }

    public void CloseLoadingWindow ()
    {
        this.CloseLoadingWindow(false);
    }

    public void CloseLoadingWindow (bool immediate)
    {
        TransitionUIController.CloseLoadingWindow(immediate);
    }

    public Coroutine LaunchTransition(bool fadeIn, float delay)
    {
        return this.LaunchTransition(fadeIn, delay, null);
    }

    /// <summary>
    /// Any fade in progress is cancelled first, so the latest call wins. The returned Coroutine can
    /// be yielded on to wait for the fade.
    /// </summary>
    public Coroutine LaunchTransition(bool fadeIn, float delay, System.Action onFinish)
    {
        this.CancelActions();
        Coroutine theCoroutine = StartCoroutine(PrepareFade_IE(fadeIn, delay, onFinish));
        return theCoroutine;
    }

    /// <summary>
    /// Does nothing unless a fade is running.
    /// </summary>
    public void CancelActions()
    {
        if (this.IsInTransition)
        {
            this.StopAllCoroutines();
            this.IsInTransition = false;

            if (this.ScreenContainerUI != null)
            {
                // need to reset the anim, otherwise next fade will happend wrong...
                this.CloseLoadingWindow(true);
                ScreenContainerUI.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reuses the existing panel; otherwise it loads and instantiates the prefab and parents it
    /// under this object. Returns null if the prefab or its UIPanel is missing.
    /// </summary>
    private UIPanel CreateUI()
    {
        if (ScreenContainerUI != null) return ScreenContainerUI;

        UIPanel panel = null;
        GameObject screenInst = null;
        GameObject screenPrefab = AssetLoader.LoadAsset<GameObject>(Constants.Prefab_ScreenTransitionUI);

        if(screenPrefab != null)
        {
            screenInst = GameObject.Instantiate(screenPrefab) as GameObject;
        }

        if(screenInst != null)
        {
            panel = screenInst.GetComponent<UIPanel>();
        }

        if(screenInst != null && panel != null)
        {
            panel.transform.parent = transform;
        }

        return panel;
    }

    /// <summary>
    /// Uses real time, so fades ignore Time.timeScale. Example: from alpha 0.2, a 0.5 s fade in
    /// reaches 0.6 at 0.25 s. With fadeTime 0 the loop is skipped.
    /// </summary>
    private System.Collections.IEnumerator Fade_IE(bool fadeIn, float fadeTime)
    {
        ScreenContainerUI.gameObject.SetActive(true);

        float originTime = Time.realtimeSinceStartup;
        float startAlpha = ScreenContainerUI.alpha;

        while(Time.realtimeSinceStartup - originTime < fadeTime)
        {
            float time = (Time.realtimeSinceStartup - originTime);
            float newAlpha = Mathf.Lerp(startAlpha, fadeIn ? 1 : 0, time / fadeTime);

            ScreenContainerUI.alpha = newAlpha;
            yield return 0;
        }

        // Snaps to the target, since the last frame can stop short of it. A fade out also closes
        // the loading window and deactivates the panel.
        ScreenContainerUI.alpha = fadeIn ? 1 : 0;
        if(fadeIn == false)
        {
            this.CloseLoadingWindow(true);
            ScreenContainerUI.gameObject.SetActive(false);
        }
    }

    private System.Collections.IEnumerator PrepareFade_IE(bool fadeIn, float fadeTime, System.Action onFinish)
    {
        IsInTransition = true;

        if (ScreenContainerUI == null) 
        {
            ScreenContainerUI = CreateUI();
            if(ScreenContainerUI == null)
            {
                this.CancelActions();
                yield break;
            }
        }

        // Waits for the nested fade coroutine to finish.
        yield return StartCoroutine(Fade_IE(fadeIn, fadeTime));

        IsInTransition = false;
        
        // The event fires before the per-call callback.
        if(this.OnFadeOver != null)
        {
            this.OnFadeOver();
        }

        if(onFinish != null)
        {
            onFinish();
        }

        yield break;
    }
}
