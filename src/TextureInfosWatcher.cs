/*
 * Lists every loaded texture with its runtime memory size, largest first, in a scrolling panel.
 * Update rebuilds the list roughly every updateDelay seconds, and OnDisplay draws only the last
 * snapshot, so the display can lag by up to that delay.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class TextureInfosWatcher : ADebugWatcher
{
    private class TextureInfo
    {
        public string textureName = string.Empty;
        public uint size;
    };

    private List<TextureInfo> textureInfoList = new List<TextureInfo>();
    private float updateDelay = 1f;
    private float timer = 0f;
    private Vector2 scrollViewPos = Vector2.zero;

    public override void OnDisplay()
    {
        GUILayout.BeginVertical("Box");
        GUILayout.Label("Loaded textures : ", DebugMenu.Instance.TitleStyle);

        scrollViewPos = GUILayout.BeginScrollView(scrollViewPos, false, false);

        foreach (var textureInfo in textureInfoList)
        {
            GUILayout.Label(textureInfo.textureName + " : " + DebugMenu.GetStringForMemorySize(textureInfo.size));
        }

        GUILayout.EndScrollView();

        GUILayout.EndVertical();
    }

    public override void Update()
    {
        // Because timer starts at 0, the first Update fills the list straight away.
        timer -= Time.deltaTime;

        if (timer <= 0.0f)
        {
            timer = updateDelay;
            updateTextureMemorySize();
        }
    }

    private void updateTextureMemorySize()
    {
        var textures = Resources.FindObjectsOfTypeAll(typeof(Texture));
        // Clearing first makes each refresh a full snapshot, so textures that have been unloaded
        // drop out of the list.
        textureInfoList.Clear();

        foreach (Texture texture in textures)
        {
            var textureInfo = new TextureInfo();
            textureInfo.textureName = texture.name;
            textureInfo.size = (uint)Profiler.GetRuntimeMemorySize(texture);

            textureInfoList.Add(textureInfo);
        }

        // Sorts by size, descending; textures of equal size come out in no fixed order.
        textureInfoList.Sort(delegate(TextureInfo x, TextureInfo y) { return y.size.CompareTo(x.size); });
    }
}
