// Stands in for the device's native tool plug-in (photo picker and gallery).
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The picker "picks" the image GAME_PICKER_IMAGE names; the gallery is the folder GAME_GALLERY_PATH.
/// </summary>
public static class ToolPluginBridge
{
    private static int pickerStatus = 1;
    private static string pickedPath = string.Empty;

    public static void StartImagePicker(string path)
    {
        string image = Environment.GetEnvironmentVariable("GAME_PICKER_IMAGE");
        pickedPath = string.Empty;
        if (string.IsNullOrEmpty(image) || !File.Exists(image))
        {
            pickerStatus = 3;
            return;
        }
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.Copy(image, path, true);
            pickedPath = path;
            pickerStatus = 0;
        }
        catch (Exception)
        {
            pickerStatus = -1;
        }
    }

    public static int GetImagePickerStatus()
    {
        return pickerStatus;
    }

    public static string GetPickedImagePath()
    {
        return pickedPath;
    }

    public static bool MoveFileToGallery(string path, string name)
    {
        string gallery = Environment.GetEnvironmentVariable("GAME_GALLERY_PATH");
        if (string.IsNullOrEmpty(gallery))
        {
            gallery = Path.Combine(Application.persistentDataPath, "Gallery");
        }
        try
        {
            string target = Path.Combine(gallery, name);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Move(path, target, true);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
