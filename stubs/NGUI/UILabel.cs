// Stand-in for NGUI (UILabel): a text widget; keeps the text and estimates its printed size, draws nothing.
using System;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeHeight,
		ResizeFreely,
	}

	[SerializeField]
	private string mText = "";
	[SerializeField]
	private int mFontSize = 16;
	[SerializeField]
	private Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField]
	private bool mEncoding = true;

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			Resize();
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set
		{
			mFontSize = Mathf.Max(0, value);
			Resize();
		}
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set
		{
			mOverflow = value;
			Resize();
		}
	}

	/// <summary>
	/// Whether [rrggbb], [b], [-] and similar codes in the text are read as markup.
	/// </summary>
	public bool supportEncoding
	{
		get { return mEncoding; }
		set { mEncoding = value; }
	}

	/// <summary>
	/// The text as it would be printed (markup codes kept, as NGUI keeps them).
	/// </summary>
	public string processedText
	{
		get { return mText; }
	}

	/// <summary>
	/// Estimated size of the printed text: half the font size per character on the longest line,
	/// the font size per line.
	/// </summary>
	public Vector2 printedSize
	{
		get
		{
			string visible = mEncoding ? NGUIText.StripSymbols(mText) : mText;
			if (visible.Length == 0)
			{
				return new Vector2(0f, 0f);
			}
			string[] lines = visible.Split('\n');
			int longest = 0;
			foreach (string line in lines)
			{
				longest = Math.Max(longest, line.Length);
			}
			Vector2 size = new Vector2(longest * mFontSize * 0.5f, lines.Length * mFontSize);
			if (mOverflow == Overflow.ShrinkContent || mOverflow == Overflow.ClampContent)
			{
				size.x = Mathf.Min(size.x, width);
				size.y = Mathf.Min(size.y, height);
			}
			else if (mOverflow == Overflow.ResizeHeight)
			{
				size.x = Mathf.Min(size.x, width);
			}
			return size;
		}
	}

	private void Resize()
	{
		if (mOverflow == Overflow.ResizeFreely)
		{
			Vector2 size = printedSize;
			width = Mathf.RoundToInt(size.x);
			height = Mathf.RoundToInt(size.y);
		}
		else if (mOverflow == Overflow.ResizeHeight)
		{
			Vector2 size = printedSize;
			height = Mathf.RoundToInt(size.y);
		}
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Resize();
	}
}
