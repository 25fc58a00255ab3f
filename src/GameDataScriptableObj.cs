/*
 * An editable asset holding the progress mode and the level list. Each entry gives a level's
 * scene, its sub-level scenes, the mini-game kind, the lock state and a map button to swap with.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "GameData", menuName = "FarmGirl/GameData")]
public class GameDataScriptableObj : ScriptableObject
{
    [SerializeField] public EGameProgress gameProgressType;
    public List<LevelDataClass> levels = new List<LevelDataClass>();
}

[System.Serializable]
public class LevelDataClass
{
    public string levelName;
    public string[] subLevelNames;
    public EMiniGameType miniGameType;
    public EMiniGameLockType miniGameLockType;
    public int swapWithButton;
}
