using UnityEngine;

//basic menu class for the menu animation
public class Menu : MonoBehaviour
{

	//instance of animator
	private Animator _animator;

	//Property to set and get from animator's parameter "IsOpen"
	public bool IsOpen {
		get {
			// Needs an Animator with a bool parameter "IsOpen". It is assigned in Awake, so it
			// fails before that runs.
			return _animator.GetBool ("IsOpen");
		}
		set {
			_animator.SetBool ("IsOpen", value);
		}
	}

	//Awake is called for initalizations
	public void Awake ()
	{

		//get animator attached to this prefabs
		_animator = GetComponent<Animator> ();

		//stretching screen size
		var rectTransform = GetComponent<RectTransform> ();
		// Zero offsets make the rect match its anchors, filling the parent only when the anchors
		// stretch.
		rectTransform.offsetMin = new Vector2 (0, 0);
		rectTransform.offsetMax = new Vector2 (0, 0);

	}

	//method deactivates this menu object
	public void ResetObject ()
	{
		//set adactiveself to false
		gameObject.SetActive (false);

	}

    public void DisableObject(string gameObjectName)
    {
        // Find returns only active objects, so null covers both missing and already inactive ones.
        GameObject go = GameObject.Find(gameObjectName);
        if (go != null)
        {
            if (go.activeSelf)
            {
                go.SetActive(false);
            }
            
        }
    }

}
