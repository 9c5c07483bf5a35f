/*
 * Destroys its object 0.5 seconds after Start begins.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TargetBreakAction : MonoBehaviour
{
    public IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);
        UnityEngine.Object.Destroy(gameObject);
    }
}
