using UnityEngine;

//Class is for animation events
public class GameObjectEvents : MonoBehaviour
{



	// Method to destroy parent Obj
	public void DestroyParentGameObject ()
	{
		// Needs a parent. Destroying it also removes this object, at the end of the frame.
		Destroy (transform.parent.gameObject);
	}

	// Method to destroy Obj
	public void DestroyGameObject ()
	{
		Destroy (gameObject);
	}

	// Event hook for mouthbacteria jump sound
	public void PlayMouthBacteriaJumpSound ()
	{
	}

	// Event hook for squashing bacteria sound
	public void PlayBacteriaSquashedSound ()
	{
	}

	// Event hook for loading swoosh sound
	public void PlayLoadingSwooshSound ()
	{
	}

	// Event hook for loading text sound
	public void PlayLoadingTextComeSound ()
	{
	}

	// Event hook for loading text jump sound
	public void PLayLoadingTextJumpSound ()
	{
	}
		

}
