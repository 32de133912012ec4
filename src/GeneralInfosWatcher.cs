/*
 * Shows a live summary of the running game: scene, version, frame rate, texture count and memory
 * figures, plus a button that reloads the first scene. Update feeds the frame counter every frame
 * and rescans all textures every updateDelay seconds. OnDisplay only reads the cached results.
 */
using UnityEngine;

public class GeneralInfosWatcher : ADebugWatcher
{
    private int frameCount = 0;
    private float dt = 0.0f;
    private float fps = 0.0f;
    private float updateRate = 4.0f;  // 4 updates per sec.

    private float timer = 0.0f;
    private float updateDelay = 0.5f;
    private int textureCount;
    private uint textureMemorySize;

    /// <summary>
    /// Wraps the number in rich-text colour tags: red below 10, yellow from 10 to 24, and no tag
    /// from 25 up.
    /// </summary>
    private string getStringForFPS(int currentFps)
    {
        string s = currentFps.ToString();

        if (currentFps < 10)
        {
            s = "<color=red>" + s + "</color>";
        }
        else if (currentFps < 25)
        {
            s = "<color=yellow>" + s + "</color>";
        }

        return s;
    }

    public override void OnDisplay()
    {
        GUILayout.BeginVertical("Box");
        GUILayout.Label("General Infos", DebugMenu.Instance.TitleStyle);
        GUILayout.Label("Current scene : " + Application.loadedLevelName);
        GUILayout.Label("Version : " + VersionHolder.Version);
        GUILayout.Label("FPS : " + getStringForFPS((int)fps));
        GUILayout.Label("TextureCount : " + textureCount.ToString());
        GUILayout.Label("TextureMemory : " + DebugMenu.GetStringForMemorySize(textureMemorySize));
        GUILayout.Label("Allocated memory : " + DebugMenu.GetStringForMemorySize(Profiler.GetTotalAllocatedMemory()));
        GUILayout.Label("Reserved memory : " + DebugMenu.GetStringForMemorySize(Profiler.GetTotalReservedMemory()));

        if (GUILayout.Button("RESET GAME"))
        {
            Application.LoadLevel(0);
        }
        GUILayout.EndVertical();
    }

    private void updateFPS()
    {
        frameCount++;
        dt += Time.deltaTime;

        // With updateRate at 4, the average covers at least a quarter second. Subtracting the
        // period instead of zeroing dt keeps the overshoot; for example, 16 frames over 0.26 s
        // gives about 61.5 FPS and leaves dt at 0.01.
        if (dt > 1.0f / updateRate)
        {
            fps = frameCount / dt;
            frameCount = 0;
            dt -= 1.0f / updateRate;
        }
    }

    private void updateTextureMemorySize()
    {
        var textures = Resources.FindObjectsOfTypeAll(typeof(Texture));
        textureCount = textures.Length;
        textureMemorySize = 0;

        foreach (Texture texture in textures)
        {
            textureMemorySize += (uint)Profiler.GetRuntimeMemorySize(texture);
        }
    }

    public override void Update()
    {
        updateFPS();
        // timer starts at 0, so the first Update already fills in the texture figures.
        timer -= Time.deltaTime;

        if (timer <= 0.0f)
        {
            timer = updateDelay;
            updateTextureMemorySize();
        }
    }
}
