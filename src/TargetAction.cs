/*
 * Drives a target that rises to y 0.99, waits 3 seconds, sinks to y 0.4 and then destroys itself,
 * turned in Start to face along the line from the camera. BallHit handles a ball contact. A fast
 * hit near the centre shatters the target into physics fragments through MeshCracker, spawns
 * itsBreakEffect and sends points to MasterControll. A contact farther out plays a sound and
 * pushes the ball back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TargetAction : MonoBehaviour
{
    public GameObject itsBreakEffect;
    public PhysicMaterial itsPhysicMaterial;
    public AudioClip itsBallSoundClip;
    public float itsBallSoundVolume;
    [NonSerialized]
    public static GameObject itsGameController;
    private Transform itsTransform;
    /// <summary>
    /// 0 is rising, 1 waiting, 2 sinking, and 3 means removal on the next Update; only TargetWait
    /// moves 1 to 2.
    /// </summary>
    private int itsPhase;

    public void Awake()
    {
        itsTransform = transform;
        itsPhase = 0;
    }

    public void Start()
    {
        if (!itsGameController)
        {
            itsGameController = GameObject.Find("MasterControll");
        }
        Vector3 toBoard = itsTransform.position - Camera.main.transform.position;
        // Yaw in degrees from the offset to the camera; a target 1 right of the camera and 1 ahead
        // turns 45 degrees.
        float yaw = Mathf.Atan(toBoard.x / toBoard.z) * Mathf.Rad2Deg;
        Vector3 eulerAngles = itsTransform.eulerAngles;
        eulerAngles.y = yaw;
        itsTransform.eulerAngles = eulerAngles;
    }

    public void Update()
    {
        if (itsPhase == 0)
        {
            if (itsTransform.position.y < 0.98f)
            {
                itsTransform.Translate(Vector3.up * 2f * Time.deltaTime, Space.World);
                return;
            }
            Vector3 position = itsTransform.position;
            position.y = 0.99f;
            itsTransform.position = position;
            itsPhase = 1;
            StartCoroutine(TargetWait());
        }
        else
        {
            if (itsPhase == 1)
            {
                return;
            }
            if (itsPhase == 2)
            {
                if (0.4f < itsTransform.position.y)
                {
                    itsTransform.Translate(Vector3.up * -2f * Time.deltaTime, Space.World);
                    return;
                }
                itsPhase = 3;
                return;
            }
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    private IEnumerator TargetWait()
    {
        yield return new WaitForSeconds(3f);
        itsPhase = 2;
    }

    public bool BallHit(Vector3 thePoint, Vector3 theVelocity, GameObject theBall)
    {
        GameObject[] fragments = null;
        Rigidbody rigidbody = null;
        MeshCollider meshCollider = null;
        float distance = 0f;
        bool isBroken = false;
        distance = (thePoint - itsTransform.position).magnitude;
        if (distance < 0.2f)
        {
            // A centre hit that moves too slowly along z does nothing and returns false.
            if (0.5f < theVelocity.z)
            {
                fragments = ((MeshCracker)GetComponent(typeof(MeshCracker))).CrackMesh();
                foreach (GameObject fragment in fragments)
                {
                    rigidbody = (Rigidbody)fragment.AddComponent(typeof(Rigidbody));
                    meshCollider = (MeshCollider)fragment.AddComponent(typeof(MeshCollider));
                    meshCollider.convex = true;
                    meshCollider.material = itsPhysicMaterial;
                    rigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
                    rigidbody.AddForceAtPosition(theVelocity * 0.1f, thePoint, ForceMode.Impulse);
                    rigidbody.AddForce(fragment.transform.TransformDirection(rigidbody.centerOfMass + Vector3.up * 0.1f) * 5f, ForceMode.Impulse);
                    // Range with int arguments excludes the top, so each axis gets a whole number
                    // from -10 to 9.
                    rigidbody.AddTorque(new Vector3((float)UnityEngine.Random.Range(-10, 10), (float)UnityEngine.Random.Range(-10, 10), (float)UnityEngine.Random.Range(-10, 10)), ForceMode.Impulse);
                }
                isBroken = true;
                UnityEngine.Object.Instantiate(itsBreakEffect, itsTransform.position, Quaternion.identity);
                // Points are given only while the target waits at the top: floor((z + 0.5) * (0.25
                // - distance) * 10000). At z 1.5 and distance 0.05 this gives 4000. Hits while
                // rising or sinking score 0 but still break the target.
                itsGameController.SendMessage("TargetHit", (int)((itsPhase == 1) ? Mathf.Floor((itsTransform.position.z + 0.5f) * (0.25f - distance) * 10000f) : 0));
                UnityEngine.Object.Destroy(gameObject);
            }
        }
        else
        {
            AudioSource.PlayClipAtPoint(itsBallSoundClip, theBall.transform.position, itsBallSoundVolume);
            if (distance < 0.24f)
            {
                // Adding -1.1 times the velocity sends the ball back at a tenth of its speed, plus
                // a push away from the centre. Farther out, the ball only loses a tenth of its
                // speed before the push.
                theBall.GetComponent<Rigidbody>().AddForce(theBall.GetComponent<Rigidbody>().velocity * -1.1f + (thePoint - itsTransform.position) * 10f, ForceMode.VelocityChange);
            }
            else
            {
                theBall.GetComponent<Rigidbody>().AddForce(theBall.GetComponent<Rigidbody>().velocity * -0.1f + (thePoint - itsTransform.position) * 10f, ForceMode.VelocityChange);
            }
        }
        return isBroken;
    }
}
