/*
 * After a half-second wait, loads the scene named in GlobalVariables.sceneToLoad.
 */
using UnityEngine;
using System.Collections;

public class TransitionSceneLoading : MonoBehaviour {
	 IEnumerator Start () 
	 {
		yield return new WaitForSeconds (0.5f);

		Application.LoadLevel (GlobalVariables.sceneToLoad);

    }
}
