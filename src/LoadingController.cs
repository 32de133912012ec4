/*
 * Loads the scene named by WorldLoader.NextScene asynchronously while asset caches are cleared.
 * Activation is held back until loading reaches 0.9 and the world loader is ready. Meanwhile the
 * raw progress is shown as a percentage, and a slider eases toward it.
 */
using UnityEngine;
using System.Collections;

public class LoadingController : ASceneController
{
    public UILabel LoadingPercentageLabel;
    public UISlider LoadingSlider;
    public float SliderLerpSpeed = 5f;

    private AsyncOperation ASyncLoadOp;

    private void Start()
    {
        StartCoroutine(LoadLevel_IE(WorldLoader.NextScene));

        AssetLoader.ClearCache();
        ResourceLoader.ClearAssets();
        System.GC.Collect();
    }

    private IEnumerator LoadLevel_IE(string nextScene)
    {
        ASyncLoadOp = Application.LoadLevelAsync(nextScene);
        // With activation off, Unity stops progress at 0.9 and isDone stays false, so the check
        // below is what lets the load finish.
        ASyncLoadOp.allowSceneActivation = false;
        bool launchedFade = false;

        while (!ASyncLoadOp.isDone)
        {
            if (!launchedFade && ASyncLoadOp.progress >= 0.9f && MonoSingleton<WorldLoader>.GetInstance.IsReady)
            {
                // The flag makes the activation step run only once, even though the loop keeps
                // going until isDone.
                launchedFade = true;

                MonoSingleton<WorldLoader>.GetInstance.ForceNotReady();
                // もしかしてアサインしただけじゃこのシーンがなくならない？
                // 0.1秒待つべ…
                yield return new WaitForSeconds(0.1f);
                ASyncLoadOp.allowSceneActivation = true;
            }

            if (LoadingPercentageLabel != null)
            {
                LoadingPercentageLabel.text = (ASyncLoadOp.progress * 100f).ToString();
            }

            if (LoadingSlider != null)
            {
                // Eases toward the real progress; at speed 5 and 60 fps, each frame covers 5 / 60
                // ≈ 8% of the remaining gap.
                LoadingSlider.value = Mathf.Lerp(LoadingSlider.value, ASyncLoadOp.progress, SliderLerpSpeed * Time.deltaTime);
            }

            yield return 0;
        }

        yield break;
    }

    private void OnFadeFinished()
    {
        ASyncLoadOp.allowSceneActivation = true;
    }
}
