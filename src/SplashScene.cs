using UnityEngine;
using System.Collections;

public class SplashScene : MonoBehaviour {
	
	private int appStartedNumber;
	private AsyncOperation progress;
	private string sceneToLoad;
	
	// Use this for initialization
	void Start ()
	{
		sceneToLoad = "MainScene";
		StartCoroutine (LoadScene ());

		// Each start is counted; MenuManager shows the rate pop-up once the count reaches 6.
		appStartedNumber = PlayerPrefs.GetInt ("appStartedNumber") + 1;
		PlayerPrefs.SetInt ("appStartedNumber", appStartedNumber);
		PlayerPrefs.Save ();
		
		// Runs in the same frame the load coroutine starts, well before the 3 second wait ends.
		AdsManager.Instance.Initialize ();
		
	}
	
	IEnumerator LoadScene()
	{
		// The splash stays for 3 seconds before the next scene loads.
		yield return new WaitForSeconds (3);

        Application.LoadLevel(sceneToLoad);
	}
}
