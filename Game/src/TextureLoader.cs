/*
 * Loads textures from Resources into materials when the TextureLoader awakes and unloads them when
 * it is destroyed. Each TextureLoadData pairs a Resources path with a target material.
 */
using System;
using UnityEngine;

[Serializable]
public class TextureLoadData
{
	[SerializeField]
	private string fullPath;

	[SerializeField]
	private Material destination;

	private Texture loadedTexture;

	public void LoadAndApply()
	{
		destination.mainTexture = loadedTexture = LoadResource();
	}

	public void Clear()
	{
		destination.mainTexture = null;
		// Clear drops the material reference, so LoadAndApply cannot be used again on this item.
		destination = null;

		if(loadedTexture != null)
		{
			Resources.UnloadAsset(loadedTexture);
			loadedTexture = null;
		}
	}

	private Texture LoadResource()
	{
		return Resources.Load<Texture>(fullPath);
	}
}

public class TextureLoader : MonoBehaviour 
{
	[SerializeField]
	private TextureLoadData[] texturesForLoad;

	private Texture loadedTexture;

	private void Awake()
	{
		foreach(var item in texturesForLoad)
		{
			item.LoadAndApply();
		}
	}

	private void OnDestroy()
	{
		foreach(var item in texturesForLoad)
		{
			item.Clear();
		}
	}
}
