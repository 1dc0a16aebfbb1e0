using UnityEngine;

public class jumpcount : MonoBehaviour {
	public TextMesh jumpoo;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Read every frame so the label follows saved counts; missing keys show as 0.
		jumpoo.text = PlayerPrefs.GetInt("killedanimal") + "/"+ PlayerPrefs.GetInt("totalanimal");
	}
}
