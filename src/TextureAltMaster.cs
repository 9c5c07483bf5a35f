/*
 * Builds a list of target textures. Slot 0 is itsDefaultTexture, and the rest are PNG or JPEG
 * files from a Supplement folder next to the game data and from a folder under the user's
 * Pictures. Start restores the last choice by file name. Update then cycles the choice on the
 * SwitchTarget axis using a one-step latch, spawning itsDummyTarget and saving the name on each
 * step. GetAltTexture gives TextureAlternater the current texture.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TextureAltMaster : MonoBehaviour
{
    public Texture2D itsDefaultTexture;
    public GameObject itsDummyTarget;
    private string itsPath;
    /// <summary>
    /// Slot 0 is the default; loaded images fill slots 1 onward, one index ahead of their names in
    /// itsFilenames.
    /// </summary>
    private Texture2D[] itsTextures;
    private string[] itsFilenames;
    private int itsTextureIndex;
    /// <summary>
    /// The highest usable index, equal to the number of images loaded; 0 turns switching off.
    /// </summary>
    private int itsTextureBorder;
    private int itsTargetAltKey;

    public void Start()
    {
        string savedFilename = null;
        string supplementFolder = null;
        string pictureFolder = null;
        string[] supplementFiles = null;
        string[] pictureFiles = null;
        string[] imageFiles = null;
        int fileCount = 0;
        string extension = null;
        int loadedCount = 0;
        byte[] data = null;
        bool isReadable = false;
        itsTargetAltKey = 0;
        savedFilename = PlayerPrefs.GetString("TargetFilename", string.Empty);
        itsTextureIndex = 0;
        fileCount = 0;
        if (UnityEngine.Application.isEditor)
        {
            supplementFolder = System.IO.Path.Combine(Path.GetDirectoryName(UnityEngine.Application.dataPath), "Supplement");
        }
        else
        {
            // The Supplement folder sits beside the folder that holds dataPath. On macOS the
            // player's dataPath is inside the app bundle, so it goes up two levels to reach the
            // folder that holds the app.
            switch (UnityEngine.Application.platform)
            {
                case RuntimePlatform.OSXPlayer:
                    supplementFolder = System.IO.Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(UnityEngine.Application.dataPath)), "Supplement");
                    break;
                case RuntimePlatform.WindowsPlayer:
                    supplementFolder = System.IO.Path.Combine(Path.GetDirectoryName(UnityEngine.Application.dataPath), "Supplement");
                    break;
                default:
                    supplementFolder = null;
                    break;
            }
        }
        // Other platforms and a missing folder leave supplementFiles null, so that source is
        // skipped below.
        if (!string.IsNullOrEmpty(supplementFolder))
        {
            if (Directory.Exists(supplementFolder))
            {
                supplementFiles = Directory.GetFiles(supplementFolder);
                fileCount = supplementFiles.Length;
            }
            else
            {
                supplementFolder = null;
            }
        }
        pictureFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), "看板飛ばし");
        if (!string.IsNullOrEmpty(pictureFolder))
        {
            if (Directory.Exists(pictureFolder))
            {
                pictureFiles = Directory.GetFiles(pictureFolder);
                fileCount += pictureFiles.Length;
            }
            else
            {
                pictureFolder = null;
            }
        }
        if (0 < fileCount)
        {
            // Sized for every file found but filled only with matching extensions, so trailing
            // entries can stay null. The extension test is exact and case-sensitive.
            imageFiles = new string[fileCount];
            fileCount = 0;
            if (supplementFiles != null)
            {
                foreach (string filePath in supplementFiles)
                {
                    extension = System.IO.Path.GetExtension(filePath);
                    if (extension == ".png" || extension == ".jpg" || extension == ".jpeg")
                    {
                        imageFiles[fileCount] = filePath;
                        fileCount++;
                    }
                }
            }
            if (pictureFiles != null)
            {
                foreach (string filePath in pictureFiles)
                {
                    extension = System.IO.Path.GetExtension(filePath);
                    if (extension == ".png" || extension == ".jpg" || extension == ".jpeg")
                    {
                        imageFiles[fileCount] = filePath;
                        fileCount++;
                    }
                }
            }
            if (0 < fileCount)
            {
                itsTextures = new Texture2D[fileCount + 1];
                itsFilenames = new string[fileCount];
                loadedCount = 0;
                // A null entry makes ReadAllBytes throw, and the catch skips it just like an
                // unreadable file.
                foreach (string filePath in imageFiles)
                {
                    isReadable = true;
                    try
                    {
                        data = System.IO.File.ReadAllBytes(filePath);
                    }
                    catch (Exception)
                    {
                        isReadable = false;
                    }
                    if (isReadable)
                    {
                        itsFilenames[loadedCount] = System.IO.Path.GetFileName(filePath);
                        // The name is stored before loadedCount grows and the texture after, which
                        // keeps texture index = name index + 1. A file named as the saved choice
                        // becomes current; if several match, the last one wins.
                        if (itsFilenames[loadedCount] == savedFilename)
                        {
                            itsTextureIndex = loadedCount + 1;
                        }
                        loadedCount++;
                        itsTextures[loadedCount] = new Texture2D(16, 16, TextureFormat.DXT5, false);
                        // LoadImage replaces the placeholder's 16 by 16 size with the size of the
                        // decoded image.
                        itsTextures[loadedCount].LoadImage(data);
                        itsTextures[loadedCount].filterMode = FilterMode.Bilinear;
                        itsTextures[loadedCount].wrapMode = TextureWrapMode.Clamp;
                    }
                }
            }
            else
            {
                itsTextures = new Texture2D[1];
                loadedCount = 0;
            }
        }
        else
        {
            itsTextures = new Texture2D[1];
            loadedCount = 0;
        }
        itsTextures[0] = itsDefaultTexture;
        // If no file loaded, itsTextureIndex stays 0 and the default texture is used.
        itsTextureBorder = loadedCount;
    }

    public void Update()
    {
        float axis = 0f;
        if (0 < itsTextureBorder)
        {
            axis = ((!Input.GetButton("Void")) ? Input.GetAxis("SwitchTarget") : 0f);
            if (itsTargetAltKey == 1)
            {
                if (axis >= 0.1f)
                {
                    return;
                }
                itsTargetAltKey = 0;
            }
            else if (itsTargetAltKey == -1)
            {
                if (-0.1f >= axis)
                {
                    return;
                }
                itsTargetAltKey = 0;
            }
            else
            {
                if (0.9f >= Mathf.Abs(axis))
                {
                    return;
                }
                if (0f < axis)
                {
                    // Cycles from 0 to itsTextureBorder and wraps both ways; with two images,
                    // forward steps go 0, 1, 2, 0.
                    itsTextureIndex = ((itsTextureIndex < itsTextureBorder) ? (itsTextureIndex + 1) : 0);
                    itsTargetAltKey = 1;
                }
                else
                {
                    itsTextureIndex = ((0 < itsTextureIndex) ? (itsTextureIndex - 1) : itsTextureBorder);
                    itsTargetAltKey = -1;
                }
                UnityEngine.Object.Instantiate(itsDummyTarget);
                // Index 0 saves an empty string for the default; any other index saves the name at
                // index - 1.
                PlayerPrefs.SetString("TargetFilename", (0 < itsTextureIndex) ? itsFilenames[itsTextureIndex - 1] : "");
            }
        }
    }

    public Texture2D GetAltTexture()
    {
        return itsTextures[itsTextureIndex];
    }
}
