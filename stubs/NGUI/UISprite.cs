// Stand-in for NGUI (UISprite): a widget showing one sprite of an atlas; holds the atlas and sprite name, draws nothing.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField]
	private UIAtlas mAtlas;
	[SerializeField]
	private string mSpriteName = "";

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value ?? ""; }
	}
}
