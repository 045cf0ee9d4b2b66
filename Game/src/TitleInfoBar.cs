/*
 * Pops a coloured text over a person and lets it rise. Init sets the text, places it at the
 * person's title pivot and sets the position tween to end higher by a fraction of screen height.
 * Show plays the tweens once and releases the bar when they finish, notifying OnRelese and
 * clearing its listeners.
 */
using System;
using UnityEngine;

public class TitleInfoBar : CachedMonoBehaviour
{
	public event Action<TitleInfoBar> OnRelese;
	
	[SerializeField]
	private UILabel title;
	
	[SerializeField]
	private float screenHeightPercentDistance;
	
	[SerializeField]
	private float offsetY;
	
	[SerializeField]
	private TweensPlayer tweens;

	private int areaHeight = Screen.height;
	private int areaWidth = Screen.width;

	private Vector2 beginAxesOffset = new Vector2(Screen.width, Screen.height) / 2;
	
	public void Init(GamePerson owner, string text, Color color)
	{
		title.text = text;
		// The alpha is forced to 1 so a transparent input colour still shows.
		color.a = 1;
		title.color = color;
		
		UpdatePosition(owner.titleBarPivot.position);
		
		Vector3 end = LocalPosition;
		// Rise distance in UI units, e.g. a 1080-pixel screen with a fraction of 0.1 gives 108
		// times ScreenCoef.
		end.y += UIManager.ScreenCoef * Screen.height * screenHeightPercentDistance;
		
		// Only the first tween of the Position|Y group is retargeted, from the placed position to
		// the raised end.
		PositionTweening pTween = (PositionTweening)tweens[TweeningParameter.Type.Position | TweeningParameter.Type.Y][0];
		pTween.From = LocalPosition;
		pTween.To = end;
	}

	private void UpdatePosition(Vector3 ownerPosition)
	{
		Vector3 position = UIManager.ScreenCoef * (Camera.main.WorldToScreenPoint(ownerPosition) - (Vector3)beginAxesOffset);
		position.y += offsetY;
		position.x = Mathf.Abs(position.x) > areaWidth ? areaWidth * (Mathf.Sign(position.x)) : position.x;
		position.y = Mathf.Abs(position.y) > areaHeight ? areaHeight * (Mathf.Sign(position.y)) : position.y;
		position.z = 0;
		
		LocalPosition = position;
	}

	private void OnDestroy()
	{
		Relese();
	}
	
	private void Relese()
	{
		GetComponent<UIWidget>().alpha = 0;
		
		if (OnRelese != null)
		{
			OnRelese(this);
		}

		Reset();
	}

	private void Reset()
	{
		OnRelese = null;
	}
	
	public bool IsShow
	{
		get
		{
			return GetComponent<UIWidget>().alpha > 0;
		}
	}

	public void Show()
	{
		tweens.ResetForForwardPlaying();
		// PlayDone removes itself and then releases the bar, so each Show plays once and ends in
		// Relese.
		tweens.OnFinished += PlayDone;
		tweens.PlayForward();
	}

	private void PlayDone(TweensPlayer t)
	{
		t.OnFinished -= PlayDone;
		Relese();
	}
}
