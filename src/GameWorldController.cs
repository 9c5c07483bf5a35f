/*
 * Runs the game from the menu cube. Start waits in GameMenu until GameStart, GameHelp or GameQuit
 * sets a command, then plays a round, shows help, or spins down and quits. A round spawns one
 * target at a time and adjusts the level by whether TargetHit was called. Meanwhile TimingSequence
 * counts 90 seconds down and moves the timer cube. Update and OnGUI fade and draw a hint, and
 * hovering cuts the hint short.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameWorldController : MonoBehaviour
{
	public GameObject itsMenuPlane;
	
	public GameObject itsGameTarget;
	
	public GameObject itsStartPlane;
	
	public GameObject itsEndPlane;
	
	public GUIStyle itsMessageStyle;
	
	public GUIStyle itsEndingStyle;
	
	private Renderer itsRenderer;
	
	private ScoreManager itsScoreManager;
	
	private CubeMotor itsCubeMotor;
	
	private GameObject itsMenu;
	
	/// <summary>
	/// The value is -1 before any menu wait, 0 while waiting for a choice, 1 for play, 8 for help
	/// and 9 for quit. The menu methods accept a choice only while it is 0.
	/// </summary>
	private int itsMenuCommand;
	
	private float itsRemainTime;
	
	private float itsEndTime;
	
	private bool itsHitFlag;
	
	private bool itsMessageFlag;
	
	private float itsMessageTime;
	
	private bool itsEndingFlag;
	
	private GameObject itsHelpCamera;
	
	private Matrix4x4 itsGuiMatrix;
	
	public GameWorldController()
	{
	}
	
	public virtual void Awake()
	{
		itsRenderer = (Renderer)GetComponent(typeof(Renderer));
		itsScoreManager = (ScoreManager)GetComponent(typeof(ScoreManager));
		itsCubeMotor = (CubeMotor)GetComponent(typeof(CubeMotor));
		itsMenu = null;
		itsMenuCommand = -1;
		itsRemainTime = 0;
		itsEndTime = 0;
		itsMessageFlag = false;
		itsMessageTime = 0;
		itsEndingFlag = false;
	}
	
	public virtual IEnumerator Start()
	{
		itsHelpCamera = GameObject.Find("HelpCamera");
		useGUILayout = false;
		// On first run this stores a volume of 0.8, so GetFloat below has a value.
		if (!PlayerPrefs.HasKey("SoundVolumeLevel"))
		{
			PlayerPrefs.SetFloat("SoundVolumeLevel", 0.8f);
			PlayerPrefs.Save();
		}
		AudioListener.volume = PlayerPrefs.GetFloat("SoundVolumeLevel");
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
		yield return new WaitForSeconds(0.1f);
		itsMessageFlag = true;
		itsMessageTime = Time.time + 20;
		while (itsMenuCommand < 9)
		{
			yield return StartCoroutine(GameMenu());
			if (itsMenuCommand == 1)
			{
				itsRenderer.material.color = new Color((float)1, 0.8f, 0.8f, (float)1);
				Instantiate(itsStartPlane);
				// Waits for the timer cube to glide to its full-time position before the round
				// starts.
				yield return StartCoroutine(itsCubeMotor.SeekPosX((float)1));
				itsRenderer.material.color = new Color((float)1, 0.6f, 0.6f, (float)1);
				yield return StartCoroutine(GameSequence());
				GC.Collect();
				itsRenderer.material.color = new Color(0.8f, 0.8f, 0.8f, (float)1);
				Instantiate(itsEndPlane);
				// Snaps the cube back to its base x with a count of -1, which hides its time
				// label.
				itsCubeMotor.MovePosX((float)0, -1);
			}
			else
			{
				if (itsMenuCommand == 8)
				{
					yield return StartCoroutine(HelpSequence());
				}
			}
		}
		itsRenderer.material.color = new Color((float)0.5, (float)0.5, (float)0.5, (float)1);
		yield return StartCoroutine(itsCubeMotor.SpinDownSequence());
		yield return new WaitForSeconds(0.2f);
		if (Application.isEditor)
		{
			itsEndingFlag = true;
		}
		else
		{
			Application.Quit();
		}
	}
	
	public virtual void Update()
	{
		if (itsMessageFlag && itsMessageTime < Time.time)
		{
			if (Time.time - itsMessageTime < 1)
			{
				// Alpha falls linearly from 1 to 0 over the second after itsMessageTime.
				float alpha = 1 - (Time.time - itsMessageTime);
				Color color = itsMessageStyle.normal.textColor;
				color.a = alpha;
				itsMessageStyle.normal.textColor = color;
			}
			else
			{
				itsMessageFlag = false;
			}
		}
	}
	
	public virtual void OnMouseOver()
	{
		if (itsMenuCommand == 0)
		{
			// Hovering while a choice is awaited calls ResetTimer on an existing menu, or creates
			// one.
			if (itsMenu)
			{
				((MenuAction)itsMenu.GetComponent(typeof(MenuAction))).ResetTimer();
			}
			else
			{
				itsMenu = Instantiate(itsMenuPlane);
			}
		}
		if (itsMessageFlag && Time.time < itsMessageTime)
		{
			// Pulling the message time to now starts the one-second fade at once.
			itsMessageTime = Time.time;
		}
	}
	
	public virtual void OnGUI()
	{
		if (itsMessageFlag)
		{
			GUI.matrix = itsGuiMatrix;
			GUI.Label(new Rect((float)70, (float)17, (float)700, (float)30), "←ここにマウスポインタを合わせるとメニューが表示されます。", itsMessageStyle);
		}
		else
		{
			if (itsEndingFlag)
			{
				GUI.matrix = itsGuiMatrix;
				GUI.Label(new Rect((float)70, (float)17, (float)700, (float)30), "：終了しました。ウインドウを閉じてください。", itsEndingStyle);
			}
		}
	}
	
	public virtual void GameStart()
	{
		if (itsMenuCommand == 0)
		{
			itsMenuCommand = 1;
		}
	}
	
	public virtual void GameHelp()
	{
		if (itsMenuCommand == 0)
		{
			itsMenuCommand = 8;
		}
	}
	
	public virtual void GameQuit()
	{
		if (itsMenuCommand == 0)
		{
			itsMenuCommand = 9;
		}
	}
	
	private IEnumerator GameMenu()
	{
		itsMenuCommand = 0;
		while (itsMenuCommand == 0)
		{
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	private IEnumerator GameSequence()
	{
		GameObject theGameTarget = null;
		int theTargetLevel;
		theTargetLevel = default(int);
		float theTargetSpread;
		theTargetSpread = default(float);
		theTargetLevel = 1;
		theTargetSpread = 0;
		itsScoreManager.GameStart();
		itsRemainTime = 90;
		itsEndTime = Time.time + itsRemainTime;
		StartCoroutine(TimingSequence());
		// Each pass spawns one target and polls every 0.1 s until it is destroyed. A hit raises
		// the level up to 4, and a miss lowers it down to 1.
		while (0 < itsRemainTime)
		{
			theGameTarget = StartTarget(theTargetLevel, theTargetSpread);
			itsHitFlag = false;
			while (theGameTarget)
			{
				yield return new WaitForSeconds(0.1f);
			}
			yield return new WaitForSeconds(0.1f);
			if (itsHitFlag)
			{
				if (theTargetLevel < 4)
				{
					theTargetLevel++;
				}
			}
			else
			{
				if (1 < theTargetLevel)
				{
					theTargetLevel--;
				}
			}
			// The spread grows by 0.1 per target until it reaches 1, widening the spawn range.
			if (!(1 <= theTargetSpread))
			{
				theTargetSpread += 0.1f;
			}
		}
		yield return new WaitForSeconds(1);
		itsScoreManager.GameEnd();
	}
	
	private IEnumerator TimingSequence()
	{
		while (0 < itsRemainTime)
		{
			yield return null;
			// Clamped at zero, so both this loop and GameSequence see the time run out.
			itsRemainTime = Mathf.Max(itsEndTime - Time.time, 0);
			// The fraction of 90 s left sets the cube's x, and Ceil shows 0.2 s left as 1.
			itsCubeMotor.MovePosX(itsRemainTime / 90, (int)Mathf.Ceil(itsRemainTime));
		}
	}
	
	public virtual void TargetHit(int theScore)
	{
		itsHitFlag = true;
	}
	
	private GameObject StartTarget(int theLevel, float theSpread)
	{
		float range;
		range = default(float);
		// This is the half-width of the random x range. For example, level 2 with spread 0.5 gives
		// (2+1)*0.6*0.5 = 0.9, so x falls in [-0.9, 0.9], and z moves farther out as the level
		// rises.
		range = (theLevel + 1) * 0.6f * theSpread;
		return Instantiate(itsGameTarget, new Vector3(UnityEngine.Random.Range(-range, range), 0.4f, theLevel - 0.5f), Quaternion.identity);
	}
	
	private IEnumerator HelpSequence()
	{
		((Camera)itsHelpCamera.GetComponent<Camera>()).enabled = true;
		// Help stays open until HelpAction's close button disables the help camera.
		while (((Camera)itsHelpCamera.GetComponent<Camera>()).enabled)
		{
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
	{
		itsGuiMatrix = theGuiMatrix;
	}
}
