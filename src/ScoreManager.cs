/*
 * Keeps the running score and a top-five table stored in PlayerPrefs. GameStart clears the score
 * and marks a game as busy, TargetHit adds to the score, and GameEnd inserts it into the table,
 * saves the changed slots and ends the game. Update fades the score in during play and out
 * afterwards, dimming the table to 0.2 alpha while busy and restoring it later. OnGUI draws both
 * and blinks the row just set.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ScoreManager : MonoBehaviour
{
    public GUIStyle itsScoreStyle;
    public GUIStyle itsRecordStyle;
    public GUIStyle itsTitleStyle;
    /// <summary>
    /// Slots 0 to 4 hold the table, highest first; slot 5 catches the record pushed off the bottom.
    /// </summary>
    private int[] itsRecords;
    /// <summary>
    /// Row to blink; 5 means none.
    /// </summary>
    private int itsUpdateIndex;
    private int itsCurrentScore;
    private int itsLastHit;
    private bool isGameBusy;
    private float itsScoreAlpha;
    private float itsRecordAlpha;
    private Matrix4x4 itsGuiMatrix;

    public void Awake()
    {
        itsRecords = new int[6];
        itsUpdateIndex = 5;
        itsCurrentScore = 0;
        itsLastHit = 0;
        isGameBusy = false;
        itsScoreAlpha = 0f;
        itsRecordAlpha = 0f;
    }

    public void Start()
    {
        itsRecords[0] = (int)PlayerPrefs.GetFloat("HighScore0", 0f);
        itsRecords[1] = (int)PlayerPrefs.GetFloat("HighScore1", 0f);
        itsRecords[2] = (int)PlayerPrefs.GetFloat("HighScore2", 0f);
        itsRecords[3] = (int)PlayerPrefs.GetFloat("HighScore3", 0f);
        itsRecords[4] = (int)PlayerPrefs.GetFloat("HighScore4", 0f);
        itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
    }

    public void Update()
    {
        float num;
        Color textColor;
        float num2;
        Color textColor2;
        float num3;
        Color textColor3;
        float num4;
        Color textColor4;
        float num5;
        Color textColor5;
        if (isGameBusy)
        {
            if (itsScoreAlpha < 1f)
            {
                itsScoreAlpha = Mathf.Min(itsScoreAlpha + 2f * Time.deltaTime, 1f);
                num = itsScoreAlpha;
                textColor = itsScoreStyle.normal.textColor;
                textColor.a = num;
                itsScoreStyle.normal.textColor = textColor;
            }
            if (0.2f < itsRecordAlpha)
            {
                itsRecordAlpha = Mathf.Max(itsRecordAlpha - 0.5f * Time.deltaTime, 0.2f);
                num2 = itsRecordAlpha;
                textColor2 = itsRecordStyle.normal.textColor;
                textColor2.a = num2;
                itsRecordStyle.normal.textColor = textColor2;
                num3 = itsRecordAlpha;
                textColor3 = itsTitleStyle.normal.textColor;
                textColor3.a = num3;
                itsTitleStyle.normal.textColor = textColor3;
            }
            return;
        }
        if (0 < itsScoreAlpha)
        {
            // At 0.1 per second a fully shown score takes 10 seconds to vanish, and only then does
            // the blinking stop.
            itsScoreAlpha = Mathf.Max(itsScoreAlpha - 0.1f * Time.deltaTime, 0f);
            num4 = itsScoreAlpha;
            textColor4 = itsScoreStyle.normal.textColor;
            textColor4.a = num4;
            itsScoreStyle.normal.textColor = textColor4;
        }
        else if (itsUpdateIndex < 5)
        {
            itsUpdateIndex = 5;
        }
        if (1f > itsRecordAlpha)
        {
            itsRecordAlpha = Mathf.Min(itsRecordAlpha + 0.5f * Time.deltaTime, 1f);
            num5 = itsRecordAlpha;
            textColor5 = itsRecordStyle.normal.textColor;
            textColor5.a = num5;
            itsRecordStyle.normal.textColor = textColor5;
            num5 = itsRecordAlpha;
            textColor5 = itsTitleStyle.normal.textColor;
            textColor5.a = num5;
            itsTitleStyle.normal.textColor = textColor5;
        }
    }

    public void OnGUI()
    {
        int row = 0;
        GUI.matrix = itsGuiMatrix;
        if (0 < itsScoreAlpha)
        {
            GUI.Label(new Rect(300f, 50f, 200f, 50f), itsCurrentScore.ToString(), itsScoreStyle);
        }
        GUI.BeginGroup(new Rect(650f, 70f, 100f, 180f));
        GUI.Label(new Rect(10f, 0f, 90f, 30f), "Hi-Scores", itsTitleStyle);
        for (row = 0; row < 5; row++)
        {
            // The blinking row is shown for 0.25 of every 0.4 seconds.
            if (itsUpdateIndex != row || Mathf.Repeat(Time.time, 0.4f) < 0.25f)
            {
                GUI.Label(new Rect(0f, (row + 1) * 30, 100f, 30f), itsRecords[row].ToString(), itsRecordStyle);
            }
        }
        GUI.EndGroup();
    }

    public void GameStart()
    {
        itsUpdateIndex = 5;
        itsCurrentScore = 0;
        itsLastHit = 0;
        isGameBusy = true;
    }

    public void GameEnd()
    {
        int slot = 4;
        // Walks up from the bottom, carrying the new score past each smaller record. A table of
        // 50, 40, 30, 20, 10 with a score of 35 becomes 50, 40, 35, 30, 20, with 10 in slot 5 and
        // itsUpdateIndex set to 2.
        while (0 <= slot)
        {
            if (itsRecords[slot] < itsCurrentScore)
            {
                itsRecords[slot + 1] = itsRecords[slot];
                itsRecords[slot] = itsCurrentScore;
                itsUpdateIndex = slot;
            }
            slot--;
        }
        // Only slots from itsUpdateIndex to 4 changed, so only they are written; an index of 2
        // saves slots 2, 3 and 4. The values are stored as floats to match the GetFloat reads in
        // Start. A score that beats nothing, ties included, leaves the index at 5 and saves
        // nothing.
        if (itsUpdateIndex < 5)
        {
            PlayerPrefs.SetFloat("HighScore4", itsRecords[4]);
            if (itsUpdateIndex < 4)
            {
                PlayerPrefs.SetFloat("HighScore3", itsRecords[3]);
                if (itsUpdateIndex < 3)
                {
                    PlayerPrefs.SetFloat("HighScore2", itsRecords[2]);
                    if (itsUpdateIndex < 2)
                    {
                        PlayerPrefs.SetFloat("HighScore1", itsRecords[1]);
                        if (itsUpdateIndex < 1)
                        {
                            PlayerPrefs.SetFloat("HighScore0", itsRecords[0]);
                        }
                    }
                }
            }
            PlayerPrefs.Save();
        }
        itsLastHit = 0;
        isGameBusy = false;
    }

    /// <summary>
    /// Adds to the total whether or not a game is busy.
    /// </summary>
    public void TargetHit(int theScore)
    {
        itsLastHit = theScore;
        itsCurrentScore += itsLastHit;
    }

    public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
    {
        itsGuiMatrix = theGuiMatrix;
    }
}
