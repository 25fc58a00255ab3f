/*
 * Runs the horse dress-up screen. Start spawns the horse chosen in GlobalVariables, takes its
 * CharacterSetUp and Image layers, opens the saddle category, resets every slot to item 0 and
 * checks the matching buttons. Each Change method swaps one layer's sprite, stores the index in
 * GlobalVariables, moves the check mark and plays a sound. Each Show method opens one category
 * panel and closes the previous one through currentCategory. The Change methods use
 * characterSetUpReference, so they work only after Start has run GetReferencesToDressUpItems.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DressUpLogic : MonoBehaviour
{
    #region Character information
    /// <summary>
    /// Image layers of the spawned horse, copied from its CharacterSetUp by
    /// GetReferencesToDressUpItems.
    /// </summary>
    [System.Serializable]
    public struct CharacterStruct
    {
        public Image reins;
        public Image saddle;
        public Image tail;
        public Image saddleBlanket;
        public Image mane;
    }
    #endregion

    private int nmbclick = 0;
    private CharacterSetUp characterSetUpReference;
    public CharacterStruct Character;

    [Header("Instantiate horse")]
    public Transform characterHolder;

    [Space(5)]
    public GameObject[] horses;

    public Sprite selectedCategory, deselectedCategory;
    
    /// <summary>
    /// Open category: 0 means none, and 1 to 5 mean reins, saddles, tails, saddle blankets and
    /// manes, matching the cases in HideCurrentCategory.
    /// </summary>
    int currentCategory;

    public Animator categoryReinsAnimator;
    public Animator categorySaddleAnimator;
    public Animator categoryTailAnimator;
    public Animator categorySaddleBlanketAnimator;
    public Animator categoryManeAnimator;

    public GameObject categoryReinsButton;
    public GameObject categorySaddleButton;
    public GameObject categoryTailButton;
    public GameObject categorySaddleBlanketButton;
    public GameObject categoryManeButton;

    /// <summary>
    /// Runs as a coroutine so it can wait a frame after spawning the horse before looking up its
    /// parts, and another frame before opening the panels.
    /// </summary>
    private IEnumerator Start() 
    {
        instantiateHorse(GlobalVariables.instantiatedHorseIndex);

        yield return new WaitForEndOfFrame();
        GetReferencesToDressUpItems();

        yield return new WaitForEndOfFrame();
        ShowSaddles();
        // ResetPony sets every stored index to 0 and redraws, so each mark below lands on the
        // first button of its list.
        ResetPony();

        // Each category's button list sits three levels under its animator, on the first child at
        // every level.
        MarkSelectedItem(categoryReinsAnimator.transform.GetChild(0).GetChild(0).GetChild(0), GlobalVariables.currentReins);
        MarkSelectedItem(categorySaddleAnimator.transform.GetChild(0).GetChild(0).GetChild(0), GlobalVariables.currentSaddle);
        MarkSelectedItem(categoryTailAnimator.transform.GetChild(0).GetChild(0).GetChild(0), GlobalVariables.currentTail);
        MarkSelectedItem(categorySaddleBlanketAnimator.transform.GetChild(0).GetChild(0).GetChild(0), GlobalVariables.currentSaddleBlanket);
        MarkSelectedItem(categoryManeAnimator.transform.GetChild(0).GetChild(0).GetChild(0), GlobalVariables.currentMane);
    }

    public void ChangeReins(int index)
    {
        // Restarts the ChangeItem state from its beginning on layer 0, so repeated clicks replay
        // the effect.
        Character.reins.gameObject.GetComponent<Animator>().Play("ChangeItem", 0, 0f);
        Character.reins.sprite = characterSetUpReference.dressUpData.reins[index];
        // Stored so that CharacterSetUp.DressOn shows the same reins the next time it runs.
        GlobalVariables.currentReins = index;

        MarkSelectedItem(categoryReinsAnimator.transform.GetChild(0).GetChild(0).GetChild(0), index);

        // The sound is optional; the change still works without a SoundManager instance.
        if(SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_ChangeClothes();
        }
    }

    public void ChangeSaddle(int index)
    {
        Character.saddle.gameObject.GetComponent<Animator>().Play("ChangeItem", 0, 0f);
        Character.saddle.sprite = characterSetUpReference.dressUpData.saddles[index];
        GlobalVariables.currentSaddle = index;

        MarkSelectedItem(categorySaddleAnimator.transform.GetChild(0).GetChild(0).GetChild(0), index);

        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_ChangeClothes();
        }
    }

    public void ChangeTail(int index)
    {
        Character.tail.gameObject.GetComponent<Animator>().Play("ChangeItem", 0, 0f);
        Character.tail.sprite = characterSetUpReference.dressUpData.tails[index];
        GlobalVariables.currentTail = index;

        MarkSelectedItem(categoryTailAnimator.transform.GetChild(0).GetChild(0).GetChild(0), index);

        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_ChangeClothes();
        }
    }

    public void ChangeSaddleBlanket(int index)
    {
        Character.saddleBlanket.gameObject.GetComponent<Animator>().Play("ChangeItem", 0, 0f);
        Character.saddleBlanket.GetComponent<Image>().sprite = characterSetUpReference.dressUpData.saddleBlankets[index];
        GlobalVariables.currentSaddleBlanket = index;

        MarkSelectedItem(categorySaddleBlanketAnimator.transform.GetChild(0).GetChild(0).GetChild(0), index);

        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_ChangeClothes();
        }
    }

    public void ChangeMane(int index)
    {
        Character.mane.gameObject.GetComponent<Animator>().Play("ChangeItem", 0, 0f);
        Character.mane.GetComponent<Image>().sprite = characterSetUpReference.dressUpData.manes[index];
        GlobalVariables.currentMane = index;

        MarkSelectedItem(categoryManeAnimator.transform.GetChild(0).GetChild(0).GetChild(0), index);

        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_ChangeClothes();
        }
    }

    public void ShowReins()
    {
        // The open panel is closed only when it is a different one. With 0 nothing is open, and
        // picking the open category again just replays Arive.
        if(currentCategory > 0 && currentCategory != 1)
            HideCurrentCategory();

        currentCategory = 1;

        categoryReinsButton.GetComponent<Image>().sprite = selectedCategory;
        categoryReinsAnimator.Play("Arive");
    }

    public void ShowSaddles()
    {
        if (currentCategory > 0 && currentCategory != 2)
            HideCurrentCategory();

        currentCategory = 2;

        categorySaddleButton.GetComponent<Image>().sprite = selectedCategory;
        categorySaddleAnimator.Play("Arive");
    }

    public void ShowTails()
    {
        if (currentCategory > 0 && currentCategory != 3)
            HideCurrentCategory();

        currentCategory = 3;

        categoryTailButton.GetComponent<Image>().sprite = selectedCategory;
        categoryTailAnimator.Play("Arive");
    }

    public void ShowSaddleBlankets()
    {
        if (currentCategory > 0 && currentCategory != 4)
            HideCurrentCategory();

        currentCategory = 4;

        categorySaddleBlanketButton.GetComponent<Image>().sprite = selectedCategory;
        categorySaddleBlanketAnimator.Play("Arive");
    }
    
    public void ShowManes()
    {
        if (currentCategory > 0 && currentCategory != 5)
            HideCurrentCategory();

        currentCategory = 5;

        categoryManeButton.GetComponent<Image>().sprite = selectedCategory;
        categoryManeAnimator.Play("Arive");
    }

    /// <summary>
    /// Switches the open category's button back to the deselected sprite and plays its Depart
    /// state; with currentCategory 0 nothing happens.
    /// </summary>
    private void HideCurrentCategory()
    {
        switch (currentCategory)
        {
            case 1:
                    categoryReinsButton.GetComponent<Image>().sprite = deselectedCategory;
                    categoryReinsAnimator.Play("Depart");
                break;
            case 2:
                    categorySaddleButton.GetComponent<Image>().sprite = deselectedCategory;
                    categorySaddleAnimator.Play("Depart");
                break;
            case 3:
                    categoryTailButton.GetComponent<Image>().sprite = deselectedCategory;
                    categoryTailAnimator.Play("Depart");
                break;
            case 4:
                    categorySaddleBlanketButton.GetComponent<Image>().sprite = deselectedCategory;
                    categorySaddleBlanketAnimator.Play("Depart");
                break;
            case 5:
                    categoryManeButton.GetComponent<Image>().sprite = deselectedCategory;
                    categoryManeAnimator.Play("Depart");
                break;
        }
    }

    private void GetReferencesToDressUpItems() 
    {
        // Takes the CharacterSetUp on this object's first child. instantiateHorse puts its clone
        // first among characterHolder's children, so this finds the new horse when characterHolder
        // is this transform.
        characterSetUpReference = transform.GetChild(0).GetComponent<CharacterSetUp>();

        Character.saddle = characterSetUpReference.saddleObj;
        Character.reins = characterSetUpReference.reinsObj;
        Character.tail = characterSetUpReference.tailObj;
        Character.saddleBlanket = characterSetUpReference.saddleBlanketObj;
        Character.mane = characterSetUpReference.maneObj;
    }

    public void ResetPony()
    {
        characterSetUpReference.ResetCharacter();
    }

    /// <summary>
    /// Clears the stored indices after half a second. ResetDressUp writes only GlobalVariables, so
    /// the shown sprites and check marks stay as they are until something redraws them.
    /// </summary>
    public void ResetDressUpOnly()
    {
        Invoke("ResetDressUp", 0.5f);
    }

    private void ResetDressUp()
    {
        GlobalVariables.currentReins = 0;
        GlobalVariables.currentSaddle = 0;
        GlobalVariables.currentTail = 0;
        GlobalVariables.currentSaddleBlanket = 0;
        GlobalVariables.currentMane = 0;
    }

    /// <summary>
    /// Hides the check mark on every button under buttonsHolder, then shows it only on the button
    /// at indexOfSelected, which must be below childCount. The mark is the first child of an
    /// ItemCheckBg object inside each button's first child.
    /// </summary>
    private void MarkSelectedItem(Transform buttonsHolder, int indexOfSelected)
    {
        for (int i = 0; i < buttonsHolder.childCount; i++)
        {
            buttonsHolder.GetChild(i).GetChild(0).Find("ItemCheckBg").GetChild(0).gameObject.SetActive(false);
        }

        buttonsHolder.GetChild(indexOfSelected).GetChild(0).Find("ItemCheckBg").GetChild(0).gameObject.SetActive(true);
    }

    /// <summary>
    /// Spawns the horse prefab as the first child of characterHolder, so later siblings draw over
    /// it. It then resets the clone's scale and local position so the prefab's own values don't
    /// offset it.
    /// </summary>
    public void instantiateHorse(int index)
    {
        GameObject clone = Instantiate(horses[index], characterHolder);
        clone.transform.SetAsFirstSibling();
        clone.transform.localScale = Vector3.one;
        clone.transform.localPosition = Vector2.zero;
    }
}
