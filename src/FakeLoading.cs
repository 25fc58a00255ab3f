using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

//Class is used for False Loading Screen after ads are quit and application is back running
//Here PC can work on tasks in background, to mimic loading time
public class FakeLoading : MonoBehaviour
{

	//instance of class
	private static FakeLoading instance;

	//to show false loading screen
	public static bool showFakeLoading = false;

	//to check false loading screen is currently active
	public static bool fakeLoadingCurrentlyActive = false;

	//time for loading screen to wait
	public static int fakeLoadingRemovalTimer = 2;

	// 1. property to access instance of fake loading
	public static FakeLoading Instance {
		get {
			if (instance == null) {
				// Lookup runs only while the cached reference is null, and stays null if no
				// FakeLoading exists in the loaded scenes.
				instance = FindObjectOfType (typeof(FakeLoading)) as FakeLoading;
			}
			return instance;
		}
	}

	//OnEnable is called when object is enabled
	void OnEnable ()
	{
		// Add the OnLevelLoaded() function to the SceneManager.sceneLoaded event
		SceneManager.sceneLoaded += OnLevelLoaded;
	}

	// OnDisable is called when object is disable
	void OnDisable ()
	{
		// Remove the OnLevelLoaded() function from the SceneManager.sceneLoaded event
		SceneManager.sceneLoaded -= OnLevelLoaded;
	}

	//OnLevelLoaded is called when scene is loaded
	void OnLevelLoaded (Scene scene, LoadSceneMode mode)
	{
		//to modify position of false loading screen after loading next scene, since back ground is different in each scene
		if (transform.GetChild (0).GetChild (0).position.z != Camera.main.transform.position.z + 1) {

			//Instnace of Loading Screen Images
			Transform loadingFakeScreenImage = transform.GetChild (0).GetChild (0);

			//changing position of loading screen and fake loading
			Vector3 pos = new Vector3 (0f, 0f, Camera.main.transform.position.z + 1.0f);
			// Both loading children sit one unit past the camera on z; a camera at z -10 puts them
			// at -9. Only child 0 is checked before moving.
			transform.GetChild (0).GetChild (1).position = pos;
			loadingFakeScreenImage.position = pos;
		}

	}

	//Awake is called to initialize any variables or game state befor enitre game starts
	void Awake ()
	{
		//to keep current object dont destroy on load as class is singleton
		DontDestroyOnLoad (gameObject);
	}

	//invoked method to disable false loading screen
	void DisableFakeLoadingPopup ()
	{

		//false loading screen is no longer active
		fakeLoadingCurrentlyActive = false;

		//disabling loading screen images
		transform.GetChild (0).gameObject.SetActive (false);
	}


	//implementation of OnApplicationPause event of unity to maintain false loading screen
	void OnApplicationPause (bool status)
	{

		//status if TRUE then application will pause
		if (status) {

			//check if show false loading screen is true
			if (showFakeLoading) {

				//cancelling invoked method
				CancelInvoke ("DisableFakeLoadingPopup");

				//activating loading screen images
				transform.GetChild (0).gameObject.SetActive (true);

				//to set flag that False Loading Screen is now active
				fakeLoadingCurrentlyActive = true;

				//if time scale is 1
				if (Time.timeScale == 1) {

					//wait for time secs and call method DisableFakeLoadingPopup
					Invoke ("DisableFakeLoadingPopup", fakeLoadingRemovalTimer);
				}


			}


		} else {

			//condition if timeScale is not 1, since invoked method wont be called
			if (Time.timeScale != 1) {

				//then start coroutine to wait for 2 secs
				StartCoroutine ("RemoveTimerWithZeroTimeScale");
			}

		}

	}


	//public method to enable or disable false loading screen
	public void ActivateFakeLoading (bool status)
	{
		// This only toggles the screen; it leaves fakeLoadingCurrentlyActive and any pending
		// DisableFakeLoadingPopup untouched.
		transform.GetChild (0).gameObject.SetActive (status);
	}

	//Coroutine to wait for 2 secs expilicitly
	IEnumerator RemoveTimerWithZeroTimeScale ()
	{


		// Real time ignores Time.timeScale, so this wait still ends when the game is paused at
		// scale 0. Starting at 100.5 with a timer of 2 ends at 102.5.
		float seconds = Time.realtimeSinceStartup;
		float desiredSeconds = seconds + fakeLoadingRemovalTimer;


		//wait for 2 secs
		while (Time.realtimeSinceStartup < desiredSeconds) {

			//while waiting do nothing
			yield return null;
		}

		//after 2 secs disable fake loadingPopup
		if (transform.GetChild (0).gameObject.activeSelf) {
			// The screen may already have been closed by SetShowFakeLoading, so it is disabled
			// only if still showing.
			DisableFakeLoadingPopup ();
		}

	}


	//public method to active False Loading Screen
	public void SetShowFakeLoading (string message)
	{

		//check if show false loading is false
		if (!showFakeLoading) {
			
			//set to true
			showFakeLoading = true;

		} 

		//check if if false loading screen is active
		if (transform.GetChild (0).gameObject.activeSelf) {

			//cancel invoked method
			CancelInvoke ("DisableFakeLoadingPopup");

			//if no time specificed disable the loading screen now
			if (message.Equals (string.Empty)) {
				// Message must not be null. An empty message closes the screen now; otherwise it
				// must parse as a float in the current culture, and "1.5" closes it after 1.5
				// seconds.
				DisableFakeLoadingPopup ();
			} else {

				//continue until specficic seconds
				Invoke ("DisableFakeLoadingPopup", float.Parse (message));
			}


		} 
			
	}





}
