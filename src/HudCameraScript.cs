/*
 * Runs a per-level countdown that drives a fraction for the time bar, an earning tier and a
 * time-up game over, and handles press and release of the race button in the Windows editor. Start
 * reads the level from PlayerPrefs to set the time, and Update then runs gameCalculation every
 * frame before it checks mouse input. Other scripts share state with it through PlayerPrefs keys
 * such as pausemenu, groundhit, jump and GameOver.
 */
using UnityEngine;
using System.Collections;

public class HudCameraScript : MonoBehaviour {
	public Camera HudCamera;
	public GameObject pauseButton;
	public GameObject cameraButton;
	public GameObject raceButton;
	public GameObject racepressed;
	public GameObject breakButton;
	public GameObject breakpressed;
	public GameObject handbreak;
	public GameObject handbreakpressed;
	public GameObject gearButton;
	public GameObject timeBar;
	public GameObject lifesNumber;
	public GameObject controls;
	public GameObject help;
	
	public bool isPause = false;
	public bool gameOver = false;
	
	public float mytime;
	public float timeBarValue;
	public float totalTime;
	public int earning;

	private RaycastHit hit;
	private Ray myRay;
	private Ray ray;
	public Touch touch;
	private bool consumeLifeFlag;
	
	void Awake()
	{
	}
	
	void Start ()
	{
		setLevelValues ();
		// totalTime keeps the starting duration so timeBarValue can be a fraction of it; level 3
		// gives 700, so after 350 seconds the bar is about 0.5.
		totalTime = mytime;
		// The first unpaused frame overwrites this value in gameCalculation.
		timeBarValue = 0.5229497f;
		consumeLifeFlag = true;
		
		startFunction ();
	}

	void Update ()
	{
		gameCalculation ();

		myRay = HudCamera.ScreenPointToRay (Input.mousePosition);
		if (Physics.Raycast (myRay, out hit)) {
			// The mouse checks run only when the ray hits some collider. A release shows the race
			// button again, and a press on a collider tagged race hides it while the pause menu is
			// closed.
			if (Input.GetMouseButtonUp (0) && !isPause && Application.platform == RuntimePlatform.WindowsEditor) {
				raceButton.SetActive (true);
			}
			if (Input.GetMouseButtonDown (0) && PlayerPrefs.GetInt ("pausemenu") == 0 && hit.collider.tag == "race" && Application.platform == RuntimePlatform.WindowsEditor) {
				// The jump flags are set only while groundhit is 1, so a press in the air only
				// hides the button.
				if (PlayerPrefs.GetInt ("groundhit") == 1) {
					PlayerPrefs.SetInt ("jumphorse", 1);
					PlayerPrefs.SetInt ("jump", 1);
				}
				raceButton.SetActive (false);
			}
			if (Input.GetMouseButtonUp (0) && Application.platform == RuntimePlatform.WindowsEditor) {
				raceButton.SetActive (true);
			}
		}
	}

	/********* Its Our Game Calculations *********/
	public void gameCalculation ()
	{
		
		if (!isPause)
		{
			// mytime keeps falling after gameOver, but timeBarValue stops updating once gameOver
			// is set.
			mytime = mytime - Time.deltaTime;
			if (!gameOver)
				timeBarValue = ((mytime - Time.deltaTime) / totalTime);
		}
		// This check runs even while paused, so it reloads Game Over on every frame the bar is at
		// or below 0 until the scene changes.
		if (timeBarValue <= 0)
		{
			gameOver = true;
			PlayerPrefs.SetInt ("Earning", 0);
			PlayerPrefs.SetInt ("Time", 0);
			PlayerPrefs.SetString ("GameOver", "TimeUp");
			Application.LoadLevel ("Game Over");
		}
		// The ranges share their edges, and a later check wins: at 0.5 earning ends as 120, and at
		// 0.3 it ends as 90. Above 0.9 earning keeps its previous value.
		if (timeBarValue <= 0.9f && timeBarValue >= 0.5f)
		{
			earning = 150;
		}
		if (timeBarValue <= 0.5f && timeBarValue >= 0.3f)
		{
			earning = 120;
		}
		if (timeBarValue <= 0.3f && timeBarValue >= 0f)
		{
			earning = 90;
		}
	}

	public void playBreakSound ()
	{
	}
	public void playBusSound ()
	{
	}
	public void stopBusSound ()
	{
	}
	public void setConsumeLifeFlag ()
	{
		consumeLifeFlag = true;
	}
	/// <summary>
	/// Ends the run as a crash, unlike the TimeUp ending in gameCalculation, and clears the stored
	/// earning and time.
	/// </summary>
	public void gameOverFunction ()
	{
		gameOver = true;
		PlayerPrefs.SetInt ("Earning", 0);
		PlayerPrefs.SetInt ("Time", 0);
		PlayerPrefs.SetString ("GameOver", "Crash");
		Application.LoadLevel ("Game Over");
	}

	/// <summary>
	/// Only delays the crash ending if the caller passes it to StartCoroutine.
	/// </summary>
	public IEnumerator WaitAndExecuteFunction (float seconds)
	{
		yield return new WaitForSeconds (seconds);
		gameOverFunction ();
	}


	public void BusStopFunction()
	{

	}
	
	void startFunction (){
	}

	/// <summary>
	/// Levels 0 to 2 get 600 seconds and levels 3 to 20 get 700. Any other level leaves mytime at
	/// its inspector value.
	/// </summary>
	void setLevelValues(){

		switch (PlayerPrefs.GetInt("Level")) {

		case 0:
			mytime = 600;
			break;
		case 1:
			mytime = 600;
			break;
		case 2:
			mytime = 600;
		break;
		case 3:
			mytime = 700;
		break;
		case 4:
			mytime = 700;
		break;
		case 5:
			mytime = 700;
		break;
		case 6:
			mytime = 700;
		break;
		case 7:
			mytime = 700;
		break;
		case 8:
			mytime = 700;
		break;
		case 9:
			mytime = 700;
		break;
		case 10:
			mytime = 700;
		break;
		case 11:
			mytime = 700;
		break;
		case 12:
			mytime = 700;
		break;
		case 13:
			mytime = 700;
		break;
		case 14:
			mytime = 700;
		break;
		case 15:
			mytime = 700;
		break;
		case 16:
			mytime = 700;
		break;
		case 17:
			mytime = 700;
		break;
		case 18:
			mytime = 700;
		break;
		case 19:
			mytime = 700;
		break;
		case 20:
			mytime = 700;
		break;
		}
	}
}
