/*
 * Lets the player fire balls by clicking this object's collider. A press spawns a ball at the
 * clicked point, and the release launches it with a force set by the ball's position and how long
 * the button was held. Update steps through itsGameBalls on the SwitchBallColor axis, tosses up a
 * preview ball and saves the choice. A two-step hint fades out on a timer that the first click can
 * shorten, and OnGUI stops drawing it once itsMessagePhase reaches 2.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LauncherAction : MonoBehaviour
{
    public GameObject[] itsGameBalls;
    public GUIStyle itsMessageStyle;
    private int itsBallIndex;
    private GameObject itsHoldBall;
    private float itsHoldTime;
    private Vector3 itsBallOffset;
    private int itsMessagePhase;
    private string itsMessageText;
    private float itsMessageTime;
    /// <summary>
    /// Latch for the switch axis. It is +1 or -1 after a step in that direction and returns to 0
    /// once the axis comes back near rest, so one push moves only one step.
    /// </summary>
    private int itsBallColorKey;
    private Matrix4x4 itsGuiMatrix;

    public void Awake()
    {
        itsBallIndex = 0;
        itsHoldBall = null;
        itsHoldTime = 0f;
        itsBallOffset = new Vector3(0f, 0f, 0.051f);
        itsMessagePhase = 0;
        itsMessageText = "ここをクリックして\nボールを発射します。";
        // With no click, the first hint stays fully visible for 60 seconds and then fades over the
        // next 10.
        itsMessageTime = Time.time + 60f;
        itsBallColorKey = 0;
    }

    public void Start()
    {
        // Caps the saved index at the last prefab, so a saved value from a longer array still
        // names a ball.
        itsBallIndex = Mathf.Min(PlayerPrefs.GetInt("BallColor", 0), itsGameBalls.Length - 1);
        itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
    }

    public void Update()
    {
        float axis;
        GameObject sampleBall = null;
        // Holding Void reads as rest, which both blocks switching and releases the latch.
        axis = (!Input.GetButton("Void")) ? Input.GetAxis("SwitchBallColor") : 0f;
        if (itsBallColorKey == 1)
        {
            if (axis < 0.1f)
            {
                itsBallColorKey = 0;
            }
        }
        else if (itsBallColorKey == -1)
        {
            if (-0.1f < axis)
            {
                itsBallColorKey = 0;
            }
        }
        else if (0.9f < Mathf.Abs(axis))
        {
            // A step needs the axis beyond 0.9 either way. The index wraps: forward from the last
            // prefab gives 0, and back from 0 gives the last.
            if (0f < axis)
            {
                itsBallIndex = ((itsBallIndex < itsGameBalls.Length - 1) ? (itsBallIndex + 1) : 0);
                itsBallColorKey = 1;
            }
            else
            {
                itsBallIndex = ((0 < itsBallIndex) ? (itsBallIndex - 1) : (itsGameBalls.Length - 1));
                itsBallColorKey = -1;
            }
            // The preview ball falls under gravity after an upward impulse and is not tracked
            // afterwards.
            sampleBall = UnityEngine.Object.Instantiate(itsGameBalls[itsBallIndex], new Vector3(-0.55f, 0.1f, -0.5f), Quaternion.identity);
            sampleBall.GetComponent<Rigidbody>().useGravity = true;
            sampleBall.GetComponent<Rigidbody>().isKinematic = false;
            sampleBall.GetComponent<Rigidbody>().AddForce(Vector3.up * 2.5f, ForceMode.Impulse);
            PlayerPrefs.SetInt("BallColor", itsBallIndex);
        }
        if (itsMessagePhase < 2 && itsMessageTime < Time.time)
        {
            // Alpha falls linearly from 1 to 0 over 10 seconds past itsMessageTime; 4 seconds in,
            // it is 0.6.
            if (Time.time - itsMessageTime < 10f)
            {
                float alpha = (10f - (Time.time - itsMessageTime)) / 10f;
                Color textColor = itsMessageStyle.normal.textColor;
                textColor.a = alpha;
                itsMessageStyle.normal.textColor = textColor;
            }
            else
            {
                itsMessagePhase = 2;
            }
        }
    }

    public void OnMouseDown()
    {
        RaycastHit raycastHit = default(RaycastHit);
        // Spawns at the first collider under the cursor, shifted 0.051 along z; with no hit,
        // itsHoldBall keeps its old value.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out raycastHit))
        {
            itsHoldBall = UnityEngine.Object.Instantiate(itsGameBalls[itsBallIndex], raycastHit.point + itsBallOffset, Quaternion.identity);
            itsHoldTime = Time.time;
        }
        if (itsMessagePhase == 0)
        {
            itsMessagePhase = 1;
            itsMessageText = "長く押していると\n遠くへ飛びます。";
            // Only brings the deadline forward. A click during the first hint starts the fade 2
            // seconds later, while a click after fading has begun leaves the timing alone.
            if (Time.time < itsMessageTime)
            {
                itsMessageTime = Time.time + 2f;
            }
        }
    }

    public void OnMouseUp()
    {
        float sideForce = 0f;
        float lift = 0f;
        if (itsHoldBall)
        {
            sideForce = (itsHoldBall.transform.position.x - Camera.main.transform.position.x) * 6f;
            // Hold time is capped at 1 second, so lift runs from 0 to 0.5. A ball 0.1 right of the
            // camera held for 2 seconds gets the impulse (6, 5, 10).
            lift = Mathf.Min(Time.time - itsHoldTime, 1f) * 0.5f;
            itsHoldBall.GetComponent<Rigidbody>().isKinematic = false;
            itsHoldBall.GetComponent<Rigidbody>().AddForce(new Vector3(sideForce, lift, 1f) * 10f, ForceMode.Impulse);
            itsHoldBall.GetComponent<Rigidbody>().useGravity = true;
            itsHoldBall = null;
            itsHoldTime = 0f;
        }
    }

    public void OnGUI()
    {
        if (itsMessagePhase < 2)
        {
            GUI.matrix = itsGuiMatrix;
            GUI.Label(new Rect(290f, 480f, 250f, 60f), itsMessageText, itsMessageStyle);
        }
    }

    public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
    {
        itsGuiMatrix = theGuiMatrix;
    }
}
