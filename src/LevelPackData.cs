/*
 * Asset describing one level pack: its name and ID, button and store images and text, a level cap,
 * per-platform purchase IDs, a chapter override and whether it is free.
 */
using UnityEngine;

public class LevelPackData : ScriptableObject
{
	public string packName;

	public string packID;

	public Sprite buttonImage;

	public string storeFrontDescription;

	public Sprite storeFrontImage;

	public int maxLevels = 15;

	public string iosIapID;

	public string androidIapID;

	public int overrideChapter = -1;
	
	public bool isFree = true;
	
}
