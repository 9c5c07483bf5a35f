/*
 * In Start only, finds the TextureAltMaster on MasterControll and caches it in a static shared by
 * every instance. It then puts the current texture on this renderer's material, and a null texture
 * leaves the material unchanged.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TextureAlternater : MonoBehaviour
{
    [NonSerialized]
    private static TextureAltMaster itsHost;

    public void Start()
    {
        Texture2D texture2D = null;
        if (!itsHost)
        {
            itsHost = (TextureAltMaster)GameObject.Find("MasterControll")?.GetComponent(typeof(TextureAltMaster));
        }
        if (itsHost)
        {
            texture2D = itsHost.GetAltTexture();
            if (texture2D)
            {
                GetComponent<Renderer>().material.mainTexture = texture2D;
            }
        }
    }
}
