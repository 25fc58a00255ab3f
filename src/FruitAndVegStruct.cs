/*
 * Serializable bundle of four sprites, editable in Unity's inspector when embedded.
 */
using System;
using UnityEngine;

[Serializable]
public struct FruitAndVegStruct {
	public Sprite mainSprite;
	public Sprite rottenSprite;
	public Sprite labelSprite;
	public Sprite indicatorBgSprite;
}
