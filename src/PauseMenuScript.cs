/*
 * Drives the in-game pause and skip dialogs, camera cycling, sounds raised by PlayerPrefs flags, a
 * blinking low-battery indicator and an interstitial ad before a restart. Other scripts set flags
 * such as coincatchsound, refilsound and lowbatterysound. Update plays each flag's sound and
 * clears it, and it sends each mouse press that hits a collider to buttonFunctions. That method
 * switches on collider tag or name, changes Time.timeScale and the shared pausemenu key, and loads
 * scenes.
 */
using UnityEngine;
using System.Collections;

public class PauseMenuScript : MonoBehaviour {
	public GameObject batterylowIndicator;
	public Camera HudCamera;
	private HudCameraScript hudScript;
	public GameObject pausebutton;
	public GameObject pausedialog;
	public GameObject skipdialog;
	public GameObject mainMenuButton;
	public GameObject restartButton;
	public GameObject resumeButton;
	public GameObject joystick;
	private RaycastHit hit;
	private Ray myRay ;
	public AudioClip adio;
	public AudioClip refilsound;
	public AudioClip coinsound;
	public AudioClip lowbatterysound;
	int blinkPhase=0;
	void Awake()
	{
		// The ad is requested in Awake so that one can be ready when a restart shows it.
		AdmobAd.Instance().LoadInterstitialAd(true);
	}
	void Start () {


		// blinkBatteryIndicator restarts itself every 0.5 s and, while lowbatterysound is 1,
		// toggles the indicator so it blinks.
		StartCoroutine("blinkBatteryIndicator");
		batterylowIndicator.SetActive(false);
		PlayerPrefs.SetInt ("cam", 0);
		pausebutton.SetActive(true);
		pausedialog.SetActive(false);
		PlayerPrefs.SetInt("lowbatterysound", 0);
		// pausemenu is reset at scene start because HudCameraScript ignores race presses unless it
		// is 0.
		PlayerPrefs.SetInt("pausemenu", 0);
	}

	
	// Update is called once per frame
	void Update () {
		if (PlayerPrefs.GetInt("lowbatterysound") == 0) {
		
			batterylowIndicator.SetActive(false);
		}
		// These are one-shot flags: another script sets them to 1, and clearing them here means
		// each sound plays once.
		if(PlayerPrefs.GetInt("coincatchsound")==1)
		{
			audio.PlayOneShot(coinsound);
			PlayerPrefs.SetInt("coincatchsound", 0);
		}
		if(PlayerPrefs.GetInt("refilsound")==1)
		{
			audio.PlayOneShot(refilsound);
			PlayerPrefs.SetInt("refilsound", 0);
		}
		if(PlayerPrefs.GetInt("lowbatterysound")==1)
		{
			// A new coroutine starts on every frame the flag stays 1, and each one plays the clip
			// after one second.
			StartCoroutine("playLowBatterySound");
		}
		myRay = HudCamera.ScreenPointToRay (Input.mousePosition);
		
		if (Physics.Raycast (myRay,out hit)) {
			if (Input.GetMouseButtonDown (0)) {
				buttonFunctions(hit);
			}
		}
	
	}
	private IEnumerator playLowBatterySound() 
	{
		
		yield return new WaitForSeconds(1);
		 audio.PlayOneShot (lowbatterysound);
		StopCoroutine ("playLowBatterySound");
	}
	
	private IEnumerator blinkBatteryIndicator() {
		yield return new WaitForSeconds(0.5f);
	if (PlayerPrefs.GetInt("lowbatterysound") == 1) {
	
			// blinkPhase keeps its value when the flag drops to 0, while Update hides the
			// indicator.
			if(blinkPhase==0){
				batterylowIndicator.SetActive(true);
				 blinkPhase=1;}
		
			else if(blinkPhase==1){
				blinkPhase=0;
				batterylowIndicator.SetActive(false) ;  
			}
	}
	StartCoroutine("blinkBatteryIndicator");
	}
	/// <summary>
	/// The camera tag cycles cam through 0, 1, 2, 3 and back to 0, but only while the pause menu is
	/// closed. The name-matched buttons respond regardless.
	/// </summary>
	void buttonFunctions (RaycastHit mhit)
	{
		if(PlayerPrefs.GetInt("pausemenu")==0)
		{
		if (mhit.collider.tag == "cam") {
			audio.PlayOneShot(adio);
			if (PlayerPrefs.GetInt("cam") == 0) {
					PlayerPrefs.SetInt ("cam", 1);
				} else if (PlayerPrefs.GetInt ("cam") == 1) {
					PlayerPrefs.SetInt ("cam", 2);
				} else if (PlayerPrefs.GetInt ("cam") == 2) {
					PlayerPrefs.SetInt ("cam", 3);
				} else if (PlayerPrefs.GetInt ("cam") == 3) {
					PlayerPrefs.SetInt ("cam", 0);
				}
			}
		}
		if(mhit.collider.name=="pause")
		{
			PlayerPrefs.SetInt("pausemenu", 1);
		joystick.SetActive(false);
			pausedialog.SetActive(true);
			audio.PlayOneShot(adio);
			// A timeScale of 0 makes Time.deltaTime zero, which freezes HudCameraScript's
			// countdown and any scaled WaitForSeconds.
			Time.timeScale = 0;
		}
		if(mhit.collider.name=="skipLevel")
		{
		joystick.SetActive(false);
			skipdialog.SetActive(true);
			audio.PlayOneShot(adio);
		}
		if(mhit.collider.name=="SKipyes")
		{
			skipdialog.SetActive(false);
			audio.PlayOneShot(adio);
			PlayerPrefs.SetString("GameOver", "skip");
			Application.LoadLevel("Game Over");
		}
		if(mhit.collider.name=="Skipno")
		{
			skipdialog.SetActive(false);
			joystick.SetActive(true);
			audio.PlayOneShot(adio);

		}
		if(mhit.collider.name=="menu-01")
		{
			PlayerPrefs.SetInt("pausemenu", 0);
			audio.PlayOneShot(adio);
			// Time.timeScale is global and survives scene loads, so it is set back to 1 before
			// leaving.
			Time.timeScale = 1;
			Application.LoadLevel("Main Menu");
		}
		if(mhit.collider.name=="restart-01")
		{
			PlayerPrefs.SetInt("pausemenu", 0);
			audio.PlayOneShot(adio);
			Time.timeScale = 1;
			GameObject.Find("WelbeVel_ha_Canvas").transform.GetChild(1).gameObject.SetActive(true);

			// timeScale is already back to 1, so the three-second WaitForSeconds in LoadLevel can
			// elapse.
			StartCoroutine(LoadLevel());
		}
		if(mhit.collider.name=="resume-01")
		{
			PlayerPrefs.SetInt("pausemenu", 0);
			joystick.SetActive(true);
			audio.PlayOneShot(adio);
			Time.timeScale = 1;
			pausedialog.SetActive(false);
		}
	}
	/// <summary>
	/// After three seconds this shows the interstitial, reloads the current scene and requests the
	/// next ad.
	/// </summary>
	private IEnumerator LoadLevel() 
	{

		yield return new WaitForSeconds(3);
		AdmobAd.Instance().ShowInterstitialAd();
		Application.LoadLevel(Application.loadedLevel);
		 AdmobAd.Instance ().LoadInterstitialAd (false);


	}
}
