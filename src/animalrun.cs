/*
 * Each frame, reads shared PlayerPrefs flags to pick the clip this object's Animation component
 * plays: idle, walk when animalspeed is below 10, gallop at 10 or above, or death.
 */
using UnityEngine;

public class animalrun : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (PlayerPrefs.GetInt("idleanim") == 1) { 
		animation.Stop("galop");
		animation.Play("idleLookAround");
		}
		if (PlayerPrefs.GetInt("runanim") == 1 && PlayerPrefs.GetFloat("animalspeed") < 10 && PlayerPrefs.GetInt("deathanim") == 0) { 
			animation.Stop("idleLookAround");
			animation.Stop("galop");
			animation["walk"].speed = 1.3f;
			animation.Play("walk");
			
		}
		if (PlayerPrefs.GetInt("runanim") == 1 && PlayerPrefs.GetFloat("animalspeed") >= 10 &&  PlayerPrefs.GetInt("deathanim") == 0) { 
			animation.Stop("idleLookAround");
			animation.Stop("walk");
			animation["galop"].speed = 1.3f;
			animation.Play("galop");
		}
		if (PlayerPrefs.GetInt("deathanim") == 1) { 
			// Changing the flag to 2 keeps the death clip from restarting every frame and keeps
			// both run branches off, since they require deathanim 0.
			PlayerPrefs.SetInt("deathanim",2);
			animation.Stop("idleLookAround");
			animation.Stop("galop");
			animation.Stop("walk");
			animation.Play("death");
		}
	}
}
