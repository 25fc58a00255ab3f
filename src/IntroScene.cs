using UnityEngine;
using UnityEngine.SceneManagement;

//This class is for Ads splash screen with watermark
public class IntroScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Waits three seconds, scaled by Time.timeScale.
		Invoke ("LoadSplash",3f);
	}

	//method to load splash screen
	void LoadSplash()
	{
		//loads app loading page
		Application.LoadLevel ("Splash");
	}


}
