// Stand-in for NGUI (UIAtlas): a named set of sprites; holds the sprite names it is given, draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	/// <summary>
	/// Pixel size shared by every atlas (set by the game from the screen size).
	/// </summary>
	public static float SharePixelSize = 1f;

	/// <summary>
	/// Names of the sprites the atlas holds (filled by whoever builds the atlas).
	/// </summary>
	public List<string> spriteList = new List<string>();

	/// <summary>
	/// Sprite names containing `match`, sorted by name (all names when match is empty).
	/// </summary>
	public List<string> GetListOfSprites(string match)
	{
		List<string> list = new List<string>();
		foreach (string name in spriteList)
		{
			if (string.IsNullOrEmpty(match) || name.Contains(match))
			{
				list.Add(name);
			}
		}
		list.Sort(string.CompareOrdinal);
		return list;
	}
}
