/*
 * Defines two serializable index records. One lists a sprite collection's GUIDs, flags and
 * per-sprite names, texture GUIDs and timestamps; the other identifies a single asset by GUID.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[System.Serializable]
public class tk2dSpriteCollectionIndex
{
	public string name;
	public string spriteCollectionGUID;
	public string spriteCollectionDataGUID;
	public bool managedSpriteCollection = false;
	public bool loadable = false;
	public int version = 0;

	/// <summary>
	/// These arrays start empty rather than null, so a new index can be iterated before anything is
	/// filled in.
	/// </summary>
	public string[] spriteNames = new string[0];
	public string[] spriteTextureGUIDs = new string[0];
	public string[] spriteTextureTimeStamps = new string[0];
	
	public string assetName = "";
}

[System.Serializable]
public class tk2dGenericIndexItem
{
	public string assetGUID;
	public string dataGUID;
	public bool managed = false;
	public bool loadable = false;

	public tk2dGenericIndexItem(string guid) { assetGUID = guid; }

	public string AssetName {
		get {
			// Always returns the fixed text "unknown", whatever the GUIDs hold.
			return "unknown";
		}
	}

	public T GetAsset<T>() where T : UnityEngine.Object
	{
		// Returns null for any T, and GetData does the same, so this class never yields an object
		// from either lookup.
		return null;
	}

	public T GetData<T>() where T : UnityEngine.Object
	{
		return null;
	}
}
