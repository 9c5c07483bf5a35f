/*
 * Moves this object up at 3.1 units per second, slowing by 2 per second. It peaks about 2.4 units
 * up after 1.55 seconds and is destroyed at 3.1 seconds, near its start height.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MessagePlaneAction : MonoBehaviour
{
    private Transform itsTransform;
    private float itsSpeedY;

    public void Awake()
    {
        itsTransform = transform;
        itsSpeedY = 3.1f;
    }

    public IEnumerator Start()
    {
        yield return new WaitForSeconds(3.1f);
        UnityEngine.Object.Destroy(gameObject);
    }

    public void Update()
    {
        itsSpeedY -= 2f * Time.deltaTime;
        itsTransform.Translate(new Vector3(0f, itsSpeedY, 0.01f) * Time.deltaTime, Space.World);
    }
}
