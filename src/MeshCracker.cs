using System;
using UnityEngine;

[System.Serializable]
public class MeshCracker : MonoBehaviour
{
    public float itsThickness;
    public float itsInflate;

    /// <summary>
    /// Inspector-serialized values override these constructor defaults.
    /// </summary>
    public MeshCracker()
    {
        itsThickness = 0.01f;
        itsInflate = 0.01f;
    }
}
