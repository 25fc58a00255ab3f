/*
 * Asset holding the selectable sprites for a horse's dress-up slots, one array per slot.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DressUpContentHolder", menuName = "Data Assets/DressUpContentHolder")]
public class Data_DressUpContent : ScriptableObject
{
    [Space(5)]
    [Header("Dress Up")]
    public Sprite[] reins;
    public Sprite[] saddles;
    public Sprite[] tails;
    public Sprite[] saddleBlankets;
    public Sprite[] manes;
}
