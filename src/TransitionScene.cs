using UnityEngine;

public class TransitionScene : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        // Loads the scene named in GlobalVariables.sceneToLoad as soon as this scene starts.
        Application.LoadLevel(GlobalVariables.sceneToLoad);
    }
}
