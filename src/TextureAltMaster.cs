using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects png, jpg and jpeg images to use as board textures. Slot 0 is the default texture.
/// Loaded images are in slots 1 to itsTextureBorder.
/// </summary>
[System.Serializable]
public class TextureAltMaster : MonoBehaviour
{
    public Texture2D itsDefaultTexture;
    public GameObject itsDummyTarget;
    private string itsPath;
    private Texture2D[] itsTextures;
    private string[] itsFilenames;
    private int itsTextureIndex;
    private int itsTextureBorder;
    private int itsTargetAltKey;

    public void Start()
    {
        string @string = null;
        string text2 = null;
        string text3 = null;
        string[] array = null;
        string[] array2 = null;
        string[] array3 = null;
        int num = 0;
        string text5 = null;
        int num2 = 0;
        byte[] data = null;
        bool flag = false;
        itsTargetAltKey = 0;
        // The saved choice is stored by file name, not by index, so it survives files being added
        // or removed. An empty name means the default.
        @string = PlayerPrefs.GetString("TargetFilename", string.Empty);
        itsTextureIndex = 0;
        num = 0;
        if (UnityEngine.Application.isEditor)
        {
            text2 = System.IO.Path.Combine(Path.GetDirectoryName(UnityEngine.Application.dataPath), "Supplement");
        }
        else
        {
            switch (UnityEngine.Application.platform)
            {
                case RuntimePlatform.OSXPlayer:
                    // In a macOS player the data folder is inside the app bundle, so the folder
                    // sits one level higher than on Windows.
                    text2 = System.IO.Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(UnityEngine.Application.dataPath)), "Supplement");
                    break;
                case RuntimePlatform.WindowsPlayer:
                    text2 = System.IO.Path.Combine(Path.GetDirectoryName(UnityEngine.Application.dataPath), "Supplement");
                    break;
                default:
                    text2 = null;
                    break;
            }
        }
        if (!string.IsNullOrEmpty(text2))
        {
            if (Directory.Exists(text2))
            {
                array = Directory.GetFiles(text2);
                num = array.Length;
            }
            else
            {
                text2 = null;
            }
        }
        // Images in the user's Pictures subfolder are counted together with the Supplement folder.
        text3 = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), "看板飛ばし");
        if (!string.IsNullOrEmpty(text3))
        {
            if (Directory.Exists(text3))
            {
                array2 = Directory.GetFiles(text3);
                num += array2.Length;
            }
            else
            {
                text3 = null;
            }
        }
        if (0 < num)
        {
            // Sized for every file. Entries filtered out by extension leave null slots at the end.
            array3 = new string[num];
            num = 0;
            if (array != null)
            {
                foreach (string text4 in array)
                {
                    text5 = System.IO.Path.GetExtension(text4);
                    // Extension match is case-sensitive, so ".PNG" or ".JPG" files are skipped.
                    if (text5 == ".png" || text5 == ".jpg" || text5 == ".jpeg")
                    {
                        array3[num] = text4;
                        num++;
                    }
                }
            }
            if (array2 != null)
            {
                foreach (string text4 in array2)
                {
                    text5 = System.IO.Path.GetExtension(text4);
                    if (text5 == ".png" || text5 == ".jpg" || text5 == ".jpeg")
                    {
                        array3[num] = text4;
                        num++;
                    }
                }
            }
            if (0 < num)
            {
                // One extra slot, for the default texture at index 0.
                itsTextures = new Texture2D[num + 1];
                itsFilenames = new string[num];
                num2 = 0;
                foreach (string text4 in array3)
                {
                    flag = true;
                    try
                    {
                        // Unreadable files are skipped here. So are the null trailing slots,
                        // because ReadAllBytes throws on them. itsTextureBorder therefore counts
                        // only loaded files.
                        data = System.IO.File.ReadAllBytes(text4);
                    }
                    catch (Exception)
                    {
                        flag = false;
                    }
                    if (flag)
                    {
                        itsFilenames[num2] = System.IO.Path.GetFileName(text4);
                        if (itsFilenames[num2] == @string)
                        {
                            // If the same name exists in both folders, the later one wins.
                            itsTextureIndex = num2 + 1;
                        }
                        num2++;
                        // LoadImage replaces the placeholder size and format with the image's own.
                        itsTextures[num2] = new Texture2D(16, 16, TextureFormat.DXT5, false);
                        itsTextures[num2].LoadImage(data);
                        itsTextures[num2].filterMode = FilterMode.Bilinear;
                        itsTextures[num2].wrapMode = TextureWrapMode.Clamp;
                    }
                }
            }
            else
            {
                itsTextures = new Texture2D[1];
                num2 = 0;
            }
        }
        else
        {
            itsTextures = new Texture2D[1];
            num2 = 0;
        }
        itsTextures[0] = itsDefaultTexture;
        itsTextureBorder = num2;
    }

    public void Update()
    {
        float num = 0f;
        // Switching is inactive when no image was loaded.
        if (0 < itsTextureBorder)
        {
            num = ((!Input.GetButton("Void")) ? Input.GetAxis("SwitchTarget") : 0f);
            int num2 = itsTargetAltKey;
            // Same latch as ball colour switching: the axis must return near zero before the next
            // step.
            if (num2 == 1)
            {
                if (num >= 0.1f)
                {
                    return;
                }
                itsTargetAltKey = 0;
            }
            else if (num2 == -1)
            {
                if (-0.1f >= num)
                {
                    return;
                }
                itsTargetAltKey = 0;
            }
            else
            {
                if (0.9f >= Mathf.Abs(num))
                {
                    return;
                }
                if (0f < num)
                {
                    // Wraps over slots 0 to itsTextureBorder, so the default is part of the cycle.
                    itsTextureIndex = ((itsTextureIndex < itsTextureBorder) ? (itsTextureIndex + 1) : 0);
                    itsTargetAltKey = 1;
                }
                else
                {
                    itsTextureIndex = ((0 < itsTextureIndex) ? (itsTextureIndex - 1) : itsTextureBorder);
                    itsTargetAltKey = -1;
                }
                // Spawns a board so the new picture is shown immediately.
                UnityEngine.Object.Instantiate(itsDummyTarget);
                PlayerPrefs.SetString("TargetFilename", (0 < itsTextureIndex) ? itsFilenames[itsTextureIndex - 1] : "");
            }
        }
    }

    public Texture2D GetAltTexture()
    {
        return itsTextures[itsTextureIndex];
    }
}
