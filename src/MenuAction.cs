/*
 * Shows a timed menu with three buttons that pass the choice to a shared GameWorldController, plus
 * a slider that sets AudioListener.volume. A button closes the menu at once. Otherwise Update
 * closes it after itsHoldTime seconds without a reset, and hovering this collider or any control
 * with a tooltip restarts that countdown. CloseMenu writes the volume to PlayerPrefs only if the
 * slider moved, then destroys the menu object.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MenuAction : MonoBehaviour
{
    public float itsHoldTime;
    public Texture2D[] itsVolumePicture;
    public GUIStyle itsButtonStyle;
    public GUIStyle itsMessageStyle;
    [NonSerialized]
    public static GameWorldController itsGameController;
    private float itsCloseTime;
    private float itsVoluneLevel;
    private bool itsPrefsFlag;
    private Matrix4x4 itsGuiMatrix;

    public void Start()
    {
        if (!itsGameController)
        {
            itsGameController = (GameWorldController)GameObject.Find("MasterControll").GetComponent(typeof(GameWorldController));
        }
        ResetTimer();
        itsVoluneLevel = PlayerPrefs.GetFloat("SoundVolumeLevel", 0.8f);
        itsPrefsFlag = false;
        itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
    }

    public void Update()
    {
        if (itsCloseTime < Time.time)
        {
            CloseMenu();
        }
    }

    private void CloseMenu()
    {
        if (itsPrefsFlag)
        {
            PlayerPrefs.SetFloat("SoundVolumeLevel", itsVoluneLevel);
            PlayerPrefs.Save();
        }
        UnityEngine.Object.Destroy(gameObject);
    }

    public void OnMouseOver()
    {
        ResetTimer();
    }

    public void OnGUI()
    {
        float level = 0f;
        GUI.matrix = itsGuiMatrix;
        GUI.BeginGroup(new Rect(44f, 61f, 120f, 120f));
        if (GUI.Button(new Rect(0f, 0f, 120f, 30f), new GUIContent("ゲームを開始", "StartButton"), itsButtonStyle))
        {
            itsGameController.GameStart();
            CloseMenu();
        }
        if (GUI.Button(new Rect(0f, 35f, 120f, 30f), new GUIContent("ゲームの説明", "HelpButton"), itsButtonStyle))
        {
            itsGameController.GameHelp();
            CloseMenu();
        }
        if (GUI.Button(new Rect(0f, 70f, 120f, 30f), new GUIContent("終了", "QuitButton"), itsButtonStyle))
        {
            itsGameController.GameQuit();
            CloseMenu();
        }
        // An empty label whose tooltip covers the volume row, so hovering the row keeps the menu
        // open as the buttons do.
        GUI.Label(new Rect(0f, 105f, 120f, 15f), new GUIContent(string.Empty, "SoundArea"));
        level = GUI.HorizontalSlider(new Rect(20f, 108f, 100f, 12f), itsVoluneLevel, 0f, 1f);
        // The listener volume changes at once, while itsPrefsFlag defers the PlayerPrefs write to
        // CloseMenu.
        if (level != itsVoluneLevel)
        {
            itsVoluneLevel = level;
            AudioListener.volume = itsVoluneLevel;
            itsPrefsFlag = true;
        }
        // Below 0.01 shows picture 0, below 0.35 picture 1, below 0.7 picture 2, and anything
        // higher picture 3; 0.5 shows picture 2.
        if (itsVoluneLevel >= 0.35f)
        {
            if (itsVoluneLevel >= 0.7f)
            {
                GUI.DrawTexture(new Rect(3f, 106f, 14f, 14f), itsVolumePicture[3]);
            }
            else
            {
                GUI.DrawTexture(new Rect(3f, 106f, 14f, 14f), itsVolumePicture[2]);
            }
        }
        else if (itsVoluneLevel >= 0.01f)
        {
            GUI.DrawTexture(new Rect(3f, 106f, 14f, 14f), itsVolumePicture[1]);
        }
        else
        {
            GUI.DrawTexture(new Rect(3f, 106f, 14f, 14f), itsVolumePicture[0]);
        }
        GUI.EndGroup();
        // GUI.tooltip is non-empty while the cursor is over a control that carries one, so the
        // buttons and the sound row count as activity.
        if (GUI.tooltip != string.Empty)
        {
            ResetTimer();
        }
    }

    public void ResetTimer()
    {
        itsCloseTime = Time.time + itsHoldTime;
    }

    public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
    {
        itsGuiMatrix = theGuiMatrix;
    }
}
