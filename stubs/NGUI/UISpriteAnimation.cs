// Stand-in for NGUI (UISpriteAnimation): steps the sprite on its object through the atlas sprites named with a prefix.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;

	private UISprite mSprite;
	private List<string> mFrames = new List<string>();
	private float mDelta = 0f;
	private int mIndex = 0;
	private bool mActive = true;

	public bool isPlaying
	{
		get { return mActive; }
	}

	public int frames
	{
		get { return mFrames.Count; }
	}

	protected virtual void Start()
	{
		RebuildSpriteList();
	}

	/// <summary>
	/// Each frame advances by 1/framesPerSecond of unscaled time; without loop it stops on the
	/// last frame. An atlas without matching sprites counts as one frame.
	/// </summary>
	protected virtual void Update()
	{
		if (!mActive || framesPerSecond <= 0)
		{
			return;
		}
		if (mSprite == null)
		{
			RebuildSpriteList();
		}
		int count = Mathf.Max(1, mFrames.Count);
		mDelta += RealTime.deltaTime;
		float rate = 1f / framesPerSecond;
		while (mActive && mDelta >= rate)
		{
			mDelta -= rate;
			if (++mIndex >= count)
			{
				mIndex = 0;
				mActive = loop;
			}
			if (mActive && mSprite != null && mIndex < mFrames.Count)
			{
				mSprite.spriteName = mFrames[mIndex];
			}
		}
	}

	public void RebuildSpriteList()
	{
		if (mSprite == null)
		{
			mSprite = GetComponent<UISprite>();
		}
		mFrames.Clear();
		if (mSprite != null && mSprite.atlas != null)
		{
			mFrames.AddRange(mSprite.atlas.GetListOfSprites(namePrefix));
		}
	}

	public void Play()
	{
		mActive = true;
	}

	public void Pause()
	{
		mActive = false;
	}

	/// <summary>
	/// Back to the first frame and playing.
	/// </summary>
	public void ResetToBeginning()
	{
		mActive = true;
		mIndex = 0;
		mDelta = 0f;
		if (mSprite == null)
		{
			RebuildSpriteList();
		}
		if (mSprite != null && mFrames.Count > 0)
		{
			mSprite.spriteName = mFrames[mIndex];
		}
	}
}
