/*
 * Stores a content-unlock flag in ObscuredPrefs and loads seven package-name lists from text
 * assets into static lists. Awake runs the base singleton setup and then RefreshPackageList, so
 * the lists are filled as soon as the instance wakes. Calling RefreshPackageList again clears and
 * rebuilds every list.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class UserData : MonoSingleton<UserData>
{
    protected override void Awake()
    {
        base.Awake();

        RefreshPackageList();
    }

    private const string ContentLock_Key = "Content";

    public void UnlockContent()
    {
        ObscuredPrefs.SetBool(ContentLock_Key, true);
    }

    /// <summary>
    /// Returns false when the key was never stored; otherwise it returns the stored value.
    /// </summary>
    public bool IsContentUnlocked()
    {
        bool unlocked = false;
        if (ObscuredPrefs.HasKey(ContentLock_Key))
        {
            unlocked = ObscuredPrefs.GetBool(ContentLock_Key);
        }
        return unlocked;
    }


    #region parsePackageList
    private const string PackageListPath = "PackageList/";

    private const string PackageList_Model = "ModelPackageList";
    private const string PackageList_CharacterModel = "CharacterModelPackageList";
    private const string PackageList_SpriteStamp = "SpriteStampPackageList";
    private const string PackageList_Frame = "FramePackageList";
    private const string PackageList_Font = "FontPackageList";
    private const string PackageList_TextColor = "TextColorPackageList";
    private const string PackageList_Pen = "PenPackageList";

    /// <summary>
    /// These lists are static, so every caller shares them, and they stay empty until
    /// RefreshPackageList runs.
    /// </summary>
    public static List<string> ModelPackages = new List<string>();
    public static List<string> CharacterModelPackages = new List<string>();
    public static List<string> FramePackages = new List<string>();
    public static List<string> PenPackages = new List<string>();
    public static List<string> SpriteStampPackages = new List<string>();
    public static List<string> FontPackages = new List<string>();
    public static List<string> TextColorPackages = new List<string>();


    /// <summary>
    /// The list is cleared first, so a missing asset leaves it empty rather than holding stale
    /// names.
    /// </summary>
    private void parsePackageList(List<string> packageList, string path)
    {
        packageList.Clear();
        TextAsset text = AssetLoader.LoadAsset<TextAsset>(path);
        if (text != null)
        {
            // Commas and newlines both separate names, so "a,b\n\nc" gives a, b, an empty piece
            // and c. A name followed by "\r\n" keeps its trailing "\r".
            var packageNames = text.text.Split(new char[] { ',', '\n' });
            foreach (string name in packageNames)
            {
                // Empty pieces from doubled separators or a trailing newline are dropped, but
                // whitespace-only pieces are kept.
                if (string.IsNullOrEmpty(name) == false)
                {
                    packageList.Add(name);
                }
            }
        }
    }

    /// <summary>
    /// Each path is PackageListPath plus a list name, such as "PackageList/FontPackageList".
    /// </summary>
    public void RefreshPackageList()
    {
        string path = string.Empty;

        path = PackageListPath + PackageList_Model;
        parsePackageList(ModelPackages, path);
        path = PackageListPath + PackageList_CharacterModel;
        parsePackageList(CharacterModelPackages, path);
        path = PackageListPath + PackageList_SpriteStamp;
        parsePackageList(SpriteStampPackages, path);
        path = PackageListPath + PackageList_Frame;
        parsePackageList(FramePackages, path);
        path = PackageListPath + PackageList_Font;
        parsePackageList(FontPackages, path);
        path = PackageListPath + PackageList_TextColor;
        parsePackageList(TextColorPackages, path);
        path = PackageListPath + PackageList_Pen;
        parsePackageList(PenPackages, path);
    }
    #endregion // parsePackageList
}
