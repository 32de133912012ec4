using UnityEngine;

public class FlowerEffects : MonoBehaviour
{
    public GameObject Flowers;
    public UITweener[] FlowerTweeners;

    /// <summary>
    /// Use this for initialization.
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// Play the flower effects if its not null.
    /// </summary>
    public void LaunchIntro()
    {
        // Flowers acts as the guard; when it is null the tweeners are never played, even if they
        // are assigned.
        if (Flowers == null)
        {
            return;
        }

        // When Flowers is inactive, the tweeners are left untouched.
        if (Flowers.activeSelf)
        {
            foreach (var tweener in FlowerTweeners)
            {
                if (tweener != null)
                {
                    tweener.PlayForward();
                }
            }
        }
    }
}
