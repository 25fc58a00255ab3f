using UnityEngine;
using UnityEngine.UI;

//class to create button to unlock item from store
public class LockButton : MonoBehaviour {

	//item is unlocked if 0:Coins 1:Ads
	public int identifier;

	//coins required
	public int coinsRequired;

	//canvas prefab to access methods
	private MenuManager canvas;

	//gameobject shop panel
	private GameObject popUpShop;

	//coins text in the botton bar
	private Text coinsText;

	//current item index
	public static int currentItemIndex;

	//var to check if fish(0) or deco(1) in shop
	public static int fishOrDeco;
	
	//Awake is called
	void Awake()
	{
		//if unlockall or item is already unlocked then deactivate button
		// Each key starts with "#", so a "#" after it keeps "...!1" from matching a saved "...!12".
		if (GlobalVariables.unlockAllOwned ||(GlobalVariables.unlockedButtons + "#").Contains(GetSaveString() + "#") || (GlobalVariables.unlockedButtonsForSession + "#").Contains(GetSaveString() + "#"))
		{
			// Disabling in Awake stops Start from running while the button stays inactive.
			gameObject.SetActive (false);
		}
	}

	//Start is called
	void Start () {

		//show coins required
		transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<Text>().text = coinsRequired.ToString();

		//enable the unlocking button
		transform.GetChild (0).GetChild (identifier).gameObject.SetActive(true);

		//reference to canvas
		canvas = GameObject.Find("Canvas").GetComponent<MenuManager>();

	}

	//method called  on button click
	public void CheckForRequirement(){
		switch (identifier) {
			case 0:
				//if sufficent coins then deduct coins and unlock item
				if (GlobalVariables.coins >= coinsRequired) {
					// Coins are taken before the unlock is recorded and saved.
					GlobalVariables.ChangeCoins (-coinsRequired);

					//invoke the parent button and unlock item
					transform.parent.GetComponent<Button>().onClick.Invoke();
					ItemUnlocked ();
				} else {
				//else give appropritate message for less coins
					canvas.ShowPopUpMessage ("Not enough coins","Sorry! You dont have enough coins for this item.");
				}

				break;

			case 1:

				//check if no item is in the process of unlocking
				if (AdsManager.unlockingInProgress) {
					// Only one rewarded-video unlock may be pending, so further taps are ignored
					// until the flag clears.
					return;
				}

				//assign item to unlock
				AdsManager.itemToUnlock = gameObject;

				//flag to set that item is in the process of unlocking
				AdsManager.unlockingInProgress = true;

				//request rewarded video
				AdsManager.Instance.IsVideoRewardAvailable ();
				break;

			case 2:
				//purchase
				break;

			default:
				Debug.Log ("Wrong identifier string");
				break;

		}
	}

	//method called after unlocking
	public void ItemUnlocked(){

		//call the parent button method to show feedback
		transform.parent.GetComponent<Button> ().onClick.Invoke ();

		//disable this button
		gameObject.SetActive (false);

		// Identifiers 0 and 1 both record the key. Any other value records nothing but still
		// saves.
		switch (identifier) {
			case 0:
				//save unlock using coin
				GlobalVariables.unlockedButtons += GetSaveString ();
				break;

			case 1:
				//save unlock using ads
				GlobalVariables.unlockedButtons += GetSaveString ();
				break;

			case 2:
				break;

			default:

				break;

		}

		//save unlock values from the current sesssion
		PlayerPrefs.SetString ("UnlockedButtons", GlobalVariables.unlockedButtons);
		// The whole accumulated string is rewritten under "UnlockedButtons" each time.
		PlayerPrefs.Save ();

	}

	//method to return saving identifier for assets
	string GetSaveString(){
	
		// Keys depend on scene name and hierarchy sibling indices, so reordering items changes
		// their saved keys.
		switch (Application.loadedLevelName)
		{

		//return save values for dress up screen
		case "03_1_LevelDressUp":
			return "#" + Application.loadedLevelName + "!" + transform.parent.parent.parent.parent.parent.parent.parent.GetSiblingIndex ().ToString () + "!" + transform.parent.parent.GetSiblingIndex ().ToString ();

		
		//return save values for crops screen
		case "04_Crops":
			return "#" + Application.loadedLevelName + "!" + transform.parent.GetSiblingIndex ().ToString ();
			
		//return save values for garden decoration scrren
		case "07_GardenDecoration":
			// For example, parent index 5 under grandparent index 2 gives
			// "#07_GardenDecoration!2!5".
			return "#" + Application.loadedLevelName + "!" + transform.parent.parent.GetSiblingIndex ().ToString () + "!" + transform.parent.GetSiblingIndex ().ToString ();

		//return save values for pigsurgeon / doctors screen
		case "08_PigDoctor":
			return "#" + Application.loadedLevelName + "!" + transform.parent.parent.parent.parent.parent.parent.GetSiblingIndex ().ToString () + "!" + transform.parent.GetSiblingIndex ().ToString ();

		//by default empty
		default:
			Debug.LogWarning ("Return string is empty");
			return string.Empty;

		}

	}

}
