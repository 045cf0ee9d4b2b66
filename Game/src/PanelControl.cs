/*
 * Base class for panels that fade a UIPanel's alpha in or out over 0.1 s and track the fade in a
 * four-step VisualState. Show and Hide start a TweenAlpha and set Showing or Hidding; the tween's
 * finish callback then sets Show or Hide, and Hide also deactivates the object at that point.
 * Subclasses put setup in Init, called from Awake, and teardown in Relese, called from OnDestroy,
 * and every State change raises OnStateChanged.
 */
using System;
using UnityEngine;


public class PanelControl : CachedMonoBehaviour
{
    public enum VisualState
    {
        Showing,
        Show,
        Hidding,
        Hide
    }

    public event Action<PanelControl> OnStateChanged;

    private UIPanel panel;
    protected VisualState state;
    [SerializeField]
    protected bool hideAtStart = true;
    public VisualState State
    {
        get { return state; }
        protected set
        {
            state = value;
            if (OnStateChanged != null)
            {
                OnStateChanged(this);
            }
        }
    }
    protected UIPanel Panel
    {
        // The UIPanel is looked up on first use and cached.
        get { return panel ?? (panel = GetComponent<UIPanel>()); }
    }
    private void Awake()
    {
        // The first state comes from the current alpha and is set before Init runs.
        State = IsVisible ? VisualState.Show : VisualState.Hide;
        Init();
    }
    private void OnDestroy()
    {
        Relese();
    }
    public virtual bool IsVisible
    {
        // Any alpha above 0 counts, so a panel still fading out reports itself visible.
        get { return Panel.alpha > 0f; }
    }
    public virtual bool IsShow
    {
        get { return State == VisualState.Show; }
    }
    public virtual void Show()
    {
        gameObject.SetActive(true);
        ShowWithoutActive();
    }
    public virtual void ShowWithoutActive()
    {
		TweenAlpha t = TweenAlpha.Begin(gameObject, 0.1f, 1);
		// Clearing leaves only this call's callback, so a show started during a hide fade does not
		// finish with HideDone.
		t.onFinished.Clear();
		t.onFinished.Add(new EventDelegate(ShowDone));
        State = VisualState.Showing;
    }
    public virtual void Hide()
    {
		TweenAlpha t = TweenAlpha.Begin(gameObject, 0.1f, 0);
		t.onFinished.Clear();
		t.onFinished.Add(new EventDelegate(HideDone));
        State = VisualState.Hidding;
    }
    /// <summary>
    /// Fades out like Hide but leaves the object active when done.
    /// </summary>
    public virtual void HideWithoutActive()
    {
		TweenAlpha t = TweenAlpha.Begin(gameObject, 0.1f, 0);
		t.onFinished.Clear();
		t.onFinished.Add(new EventDelegate(HideWithoutActiveDone));
        State = VisualState.Hidding;
    }
    protected virtual void Init()
    {
    }
    protected virtual void Relese()
    {
    }
    protected virtual void Start()
    {
        // With hideAtStart on, which is the default, every panel fades out on Start unless a
        // subclass overrides Start.
        if (hideAtStart)
        {
            Hide();
        }
    }
    protected virtual void ShowDone()
    {
        State = VisualState.Show;
    }
    protected virtual void HideDone()
    {
        gameObject.SetActive(false);
        State = VisualState.Hide;
    }
    protected virtual void HideWithoutActiveDone()
    {
        State = VisualState.Hide;
    }
}
