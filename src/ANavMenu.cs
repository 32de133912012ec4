using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the menus NavMenuManager stacks. ShowMenu activates the menu and plays its in-animation,
/// HideMenu plays the out-animation and deactivates it; both last the manager's AnimDuration.
/// Slides move by one screen: "Right" in-animations come from the right, "Right" out-animations
/// leave to the right.
/// </summary>
public abstract class ANavMenu : MonoBehaviour
{
    /// <summary>
    /// Screen offsets indexed by the animation type; both animation enums share the numbering
    /// None, Fade, Scale, SlideUp, SlideDown, SlideLeft, SlideRight.
    /// </summary>
    private static readonly Vector3[] SlideOffsets =
    {
        Vector3.zero,
        Vector3.zero,
        Vector3.zero,
        new Vector3(0f, Constants.TargetHeight, 0f),
        new Vector3(0f, -Constants.TargetHeight, 0f),
        new Vector3(-Constants.TargetWidth, 0f, 0f),
        new Vector3(Constants.TargetWidth, 0f, 0f),
    };

    private const int FadeAnim = 1;
    private const int ScaleAnim = 2;

    /// <summary>
    /// The menu's own in-animation; with AnimationTypeNone the manager pops it without animation.
    /// </summary>
    public NavMenuManager.AnimationInType AnimInType = NavMenuManager.AnimationInType.AnimationTypeScaleIn;

    public bool IsPlayingAnim { get; private set; }

    /// <summary>
    /// The depth the manager gave the menu's panel; each menu pushed on top gets 10 more.
    /// </summary>
    public int PanelDepth { get; private set; }

    private UIPanel Panel;
    private Vector3 HomePosition;
    private Vector3 HomeScale;
    /// <summary>
    /// Counts the animations started; a running one stops once a newer one starts, so the menu's
    /// other coroutines (a banner download) are left alone.
    /// </summary>
    private int AnimRun;

    protected virtual void Awake()
    {
        Panel = GetComponent<UIPanel>();
        HomePosition = transform.localPosition;
        HomeScale = transform.localScale;
    }

    /// <summary>
    /// A depth below zero keeps the current one.
    /// </summary>
    public void ShowMenu(NavMenuManager.AnimationInType type, int depth)
    {
        gameObject.SetActive(true);
        if (depth >= 0)
        {
            PanelDepth = depth;
        }
        OnMenuBeginShow();
        Play((int)type, true);
    }

    public void HideMenu(NavMenuManager.AnimationOutType type)
    {
        Play((int)type, false);
    }

    protected virtual void OnMenuBeginShow()
    {
    }

    /// <summary>
    /// A modal menu on top was closed.
    /// </summary>
    public virtual void OnMenuActive()
    {
    }

    /// <summary>
    /// A modal menu now covers this one.
    /// </summary>
    public virtual void OnMenuDisactive()
    {
    }

    private void Play(int anim, bool show)
    {
        AnimRun++;
        if (anim == 0 || !gameObject.activeSelf)
        {
            Place(anim, 1f);
            IsPlayingAnim = false;
            gameObject.SetActive(show);
            return;
        }
        StartCoroutine(Play_IE(anim, show, AnimRun));
    }

    private IEnumerator Play_IE(int anim, bool show, int run)
    {
        IsPlayingAnim = true;
        float duration = SimpleSingleton<NavMenuManager>.GetInstance.AnimDuration;
        for (float time = 0f; time < duration; time += Time.deltaTime)
        {
            Place(anim, show ? time / duration : 1f - time / duration);
            yield return 0;
            if (run != AnimRun)
            {
                yield break;
            }
        }
        Place(anim, 1f);
        IsPlayingAnim = false;
        if (!show)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Puts the menu part way along the animation: 0 is fully out, 1 at rest.
    /// </summary>
    private void Place(int anim, float shown)
    {
        transform.localPosition = HomePosition + SlideOffsets[anim] * (1f - shown);
        transform.localScale = anim == ScaleAnim ? HomeScale * shown : HomeScale;
        if (Panel != null)
        {
            Panel.alpha = anim == FadeAnim ? shown : 1f;
        }
    }
}
