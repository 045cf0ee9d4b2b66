/*
 * Stage description popup. Show fills the episode and stage labels and fades alpha to 1 over 0.1
 * s, and Hide fades it to 0. The buttons, rebound in Start, either start the adventure game or
 * hide the popup.
 */
using UnityEngine;

public class ChooseStageDescriptionPanelControl : CachedMonoBehaviour {

	[SerializeField]
	private UILabel episodeLbl;
	[SerializeField]
	private UILabel stageLbl;
	[SerializeField]
	private UIButton playBtn;
	[SerializeField]
	private UIButton cancelBtn;

	void Start()
	{
		playBtn.onClick.Clear();
		playBtn.onClick.Add(new EventDelegate(Play));
		
		cancelBtn.onClick.Clear();
		cancelBtn.onClick.Add(new EventDelegate(Cancel));
	}

	void Play()
	{
		SingletonMonoBehaviour<MenuManager>.Instance.StartAdventureGame();
	}

	void Cancel()
	{
		Hide();
	}

	public virtual void Show(StageSettings stage)
	{
		episodeLbl.text = stage.Episode.ToString();
		stageLbl.text = stage.Stage.ToString();
		var t = TweenAlpha.Begin(gameObject, 0.1f, 1f);
		// The tween component is reused between fades, so clearing first keeps a finished Show
		// from also calling HideDone, and the other way round.
		t.onFinished.Clear();
		t.onFinished.Add(new EventDelegate(ShowDone));
	}

	public virtual void Hide()
	{
		var t = TweenAlpha.Begin(gameObject, 0.1f, 0f);
		t.onFinished.Clear();
		t.onFinished.Add(new EventDelegate(HideDone));
	}

	protected virtual void ShowDone()
	{
		
	}
	
	protected virtual void HideDone()
	{
		
	}
}
