/*
 * Dresses a horse's five Image layers with sprites from a Data_DressUpContent asset, picking each
 * sprite by the index stored in GlobalVariables for that slot. ResetCharacter sets those indices
 * to 0 before redrawing, so every sprite array needs at least one entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterSetUp : MonoBehaviour
{
    [Header("Dress Up Content")]
    public Data_DressUpContent dressUpData;
    
    [Space(5)]
    [Header("Image holders")]
    public Image reinsObj;
    public Image saddleObj;
    public Image tailObj;
    public Image saddleBlanketObj;
    public Image maneObj;


    private void Awake()
    {
    }

    public void SetUpCharacter()
    {
        DressOn();
    }

    void DressOn()
    {
        // Each stored index must lie inside its sprite array, or the lookup throws.
        reinsObj.sprite = dressUpData.reins[GlobalVariables.currentReins];
        saddleObj.sprite = dressUpData.saddles[GlobalVariables.currentSaddle];
        tailObj.sprite = dressUpData.tails[GlobalVariables.currentTail];
        saddleBlanketObj.sprite = dressUpData.saddleBlankets[GlobalVariables.currentSaddleBlanket];
        maneObj.sprite = dressUpData.manes[GlobalVariables.currentMane];
    }

    public void ResetCharacter()
    {
        GlobalVariables.currentReins = 0;
        GlobalVariables.currentSaddle = 0;
        GlobalVariables.currentTail = 0;
        GlobalVariables.currentSaddleBlanket = 0;
        GlobalVariables.currentMane = 0;

        DressOn();
    }
}
