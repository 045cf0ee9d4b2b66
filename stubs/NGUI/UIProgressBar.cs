// Stand-in for NGUI (UIProgressBar): a 0..1 value shown by a foreground widget over a background; runs onChange when the value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	/// <summary>
	/// The bar whose onChange list is running (null otherwise).
	/// </summary>
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	/// <summary>
	/// 0 means any value; otherwise the value snaps to that many evenly spaced steps.
	/// </summary>
	public int numberOfSteps = 0;

	[SerializeField]
	protected UIWidget mFG;
	[SerializeField]
	protected UIWidget mBG;
	[SerializeField]
	protected float mValue = 1f;

	private Transform mTrans;

	public Transform cachedTransform
	{
		get
		{
			if (mTrans == null)
			{
				mTrans = transform;
			}
			return mTrans;
		}
	}

	public UIWidget foregroundWidget
	{
		get { return mFG; }
		set { mFG = value; }
	}

	public UIWidget backgroundWidget
	{
		get { return mBG; }
		set { mBG = value; }
	}

	public float value
	{
		get
		{
			if (numberOfSteps > 1)
			{
				return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			}
			return mValue;
		}
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			if (before != this.value && current == null)
			{
				current = this;
				try
				{
					EventDelegate.Execute(onChange);
				}
				finally
				{
					current = null;
				}
			}
		}
	}

	/// <summary>
	/// The alpha of the foreground (else background) widget; setting it sets both.
	/// </summary>
	public float alpha
	{
		get
		{
			if (mFG != null)
			{
				return mFG.alpha;
			}
			if (mBG != null)
			{
				return mBG.alpha;
			}
			return 1f;
		}
		set
		{
			if (mFG != null)
			{
				mFG.alpha = value;
			}
			if (mBG != null)
			{
				mBG.alpha = value;
			}
		}
	}
}
