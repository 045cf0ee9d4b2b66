// Stand-in for NGUI (UITexture): a widget showing a texture or material; holds them, draws nothing.
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField]
	private Texture mTexture;
	[SerializeField]
	private Material mMat;

	/// <summary>
	/// The texture set directly, else the material's main texture.
	/// </summary>
	public Texture mainTexture
	{
		get
		{
			if (mTexture != null)
			{
				return mTexture;
			}
			return mMat != null ? mMat.mainTexture : null;
		}
		set { mTexture = value; }
	}

	public Material material
	{
		get { return mMat; }
		set { mMat = value; }
	}

	/// <summary>
	/// Sizes the widget to the texture's pixel size.
	/// </summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Texture tex = mainTexture;
		if (tex != null && tex.width > 0 && tex.height > 0)
		{
			AspectRatioSource keep = keepAspectRatio;
			mKeepAspectRatio = AspectRatioSource.Free;
			width = tex.width;
			height = tex.height;
			keepAspectRatio = keep;
		}
	}
}
