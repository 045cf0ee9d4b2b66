/*
 * Reveals a UILabel's text a few characters at a time, like typing. Play arms the effect with a
 * start time. Each Update after that time reads the label's processed text once, then advances a
 * character offset at charsPerSecond. It rewrites the label as prefix, revealed part, postfix and
 * the still hidden remainder. When the offset reaches the end, the label gets the full wrapped
 * text, OnFinished is raised and the effect stops; Finish jumps straight to the full text, and
 * ResetToBeginning makes the next run read the label again from offset zero.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class ApplyTextEffect : MonoBehaviour
{
    [SerializeField] private int charsPerSecond = 20;
    [SerializeField] private string prefix = "[]";
    [SerializeField] private string postfix = "[/]";

    private UILabel view;
    private string fullText = String.Empty;
    private int currentOffset;
    /// <summary>
    /// Real time at which the next character is due; zero means no character has been typed since
    /// the last reset.
    /// </summary>
    private float timeOut;
    private bool isActive;
    /// <summary>
    /// True until the first active Update copies the label's processed text; while it is true,
    /// Finish leaves the label untouched.
    /// </summary>
    private bool needReset = true;
    private float startTime;

    /// <summary>
    ///     Called when typing effect is completed.
    /// </summary>
    public event Action<ApplyTextEffect> OnFinished = null;

    /// <summary>
    ///     Checks, is effect running in current moment.
    /// </summary>
    public bool IsActive
    {
        get
        {
            return this.isActive;
        }
    }

    /// <summary>
    ///     Reset typing effect (for example, when activating gameobject);
    /// </summary>
    public void ResetToBeginning()
    {
        // Finish runs first so an effect still in progress shows its full text before the state is
        // cleared.
        this.Finish();
        this.needReset = true;
        this.isActive = false;
        this.timeOut = 0;
        this.currentOffset = 0;
        this.Update();
    }

    /// <summary>
    ///     Run typing effect.
    /// </summary>
    /// <param name="delay">Delay, befor effect running</param>
    public void Play(float delay = 0)
    {
        this.isActive = true;
        this.startTime = Time.realtimeSinceStartup + delay;
    }

    /// <summary>
    ///     Make this effect completed.
    /// </summary>
    public void Finish()
    {
        // Finish never raises OnFinished; only Update does, when the offset reaches the end of the
        // text.
        if (!this.isActive)
        {
            return;
        }
        this.isActive = false;
        if (this.needReset)
        {
            return;
        }
        this.currentOffset = this.fullText.Length;
        this.view.text = this.prefix + this.fullText + this.postfix;
    }

    private void Update()
    {
        if (!this.isActive || Time.realtimeSinceStartup < this.startTime)
        {
            return;
        }
        if (this.needReset)
        {
            this.needReset = false;
            this.currentOffset = 0;
            this.view = this.GetComponent<UILabel>();
            this.fullText = this.view.processedText;
        }
        // With empty text the effect stays active and returns here every frame.
        if (this.fullText.IsNullOrEmpty())
        {
            return;
        }
        // One pass per due character, so a long frame catches up: at 20 characters per second, a
        // frame 0.15 s late reveals about three characters at once.
        while (this.currentOffset < this.fullText.Length && this.timeOut <= RealTime.time)
        {
            // Clamped to at least 1 so the step below never divides by zero or goes negative.
            this.charsPerSecond = Mathf.Max(1, this.charsPerSecond);
            if (this.view.supportEncoding)
            {
                // Markup symbols are skipped whole here, so they appear at once and cost no typing
                // time.
                while (NGUIText.ParseSymbol(this.fullText, ref this.currentOffset))
                {
                    ;
                }
            }
            this.currentOffset++;
            // Parsing a symbol at the very end can leave the offset past the text; breaking keeps
            // Substring in range.
            if (this.currentOffset > this.fullText.Length)
            {
                break;
            }
            float _timeOut = 1f / this.charsPerSecond;
            // The first step after a reset anchors the timer to now, so pacing does not count from
            // time zero.
            if (this.timeOut == 0)
            {
                this.timeOut = RealTime.time;
            }
            this.timeOut += _timeOut;

            this.view.text = this.prefix + this.fullText.Substring(0, this.currentOffset) + this.postfix + this.fullText.Substring(this.currentOffset);
        }
        if (this.currentOffset >= this.fullText.Length)
        {
            this.view.text = this.prefix + this.fullText + this.postfix;
            // OnFinished runs before isActive is cleared, so a handler reading IsActive still sees
            // true.
            if (this.OnFinished != null)
            {
                this.OnFinished(this);
            }
            this.isActive = false;
        }
    }
}
