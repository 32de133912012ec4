using System.Collections;
using UnityEngine;

/// <summary>
/// Deactivates its GameObject after a delay, typically the length of the hide tween just played.
/// </summary>
public class AutoDisable : MonoBehaviour
{
    public void SetTimedDisable(float delay)
    {
        StopAllCoroutines();
        StartCoroutine(Disable_IE(delay));
    }

    public void StopTimedDisable()
    {
        StopAllCoroutines();
    }

    private IEnumerator Disable_IE(float delay)
    {
        yield return new WaitForSeconds(delay);
        gameObject.SetActive(false);
    }
}
