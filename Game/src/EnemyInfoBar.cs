/*
 * Drives a regular enemy's health bar: it follows the enemy on screen and shows up only when the
 * enemy is hurt or selected. Init binds the bar to an Enemy and listens for health, selection and
 * death. The isVisible and isSelected flags together decide the target alpha: full when selected,
 * half when hurt but not selected, and zero otherwise. Death fades the bar out, and Relese then
 * resets it and hands it back through OnRelese for reuse.
 */
using System;
using UnityEngine;

public class EnemyInfoBar : CachedMonoBehaviour
{
    public event Action OnShow;
    public event Action OnHide;
    public event Action<EnemyInfoBar> OnRelese;

    [SerializeField]
    private UIProgressBar health;
    [SerializeField]
    private float offsetY;
    [SerializeField]
    private float moveSpeedFactor;
    private Enemy owner;

    private bool isSelected;
    private bool isVisible;

    private int areaHeight = Screen.height;
    private int areaWidth = Screen.width;
    /// <summary>
    /// These screen sizes are captured at creation. Targets are clamped to plus or minus the full
    /// screen size, and passing half of it counts as off screen.
    /// </summary>
    private Vector2 beginAxesOffset = new Vector2(Screen.width, Screen.height) / 2.0f;

    /// <summary>
    /// Assigns the next two depths below the given one and returns the lower one, so the caller can
    /// chain calls. Starting from 0, the foreground gets -1, the background gets -2, and -2 is
    /// returned; the next bar then gets -3 and -4.
    /// </summary>
    public int SetDepth(int depth)
    {
        health.foregroundWidget.depth = depth = depth - 1;
        health.backgroundWidget.depth = depth = depth - 1;

        return depth;
    }

    public void Init(Enemy owner)
    {
        this.owner = owner;
        owner.OnHealthChanged -= UpdateHealth;
        owner.OnHealthChanged += UpdateHealth;
        owner.OnSelectionChanged -= UpdateSelector;
        owner.OnSelectionChanged += UpdateSelector;
        owner.OnDeath -= DeathOwner;
        owner.OnDeath += DeathOwner;

        UpdateHealth(owner, owner.Health, owner.MaxHealth);
        UpdatePosition(owner.infoBarPivot.position, 1.0f);
    }

    private void UpdatePosition(Vector3 ownerPosition, float factor)
    {
        Vector3 cameraForward = SingletonMonoBehaviour<CameraManager>.Instance.TransformOfMainCamera.forward;
        Vector3 enemySpan = (ownerPosition - SingletonMonoBehaviour<CameraManager>.Instance.TransformOfMainCamera.position);
        // A dot product of zero or less means the enemy is level with or behind the camera. In
        // that case the bar keeps its last position instead of being projected.
        float dot = Vector3.Dot(cameraForward, enemySpan.normalized);
        if (dot <= 0.0f)
            return;

        Vector3 targetLocalPosition = UIManager.ScreenCoef * (Camera.main.WorldToScreenPoint(ownerPosition) - (Vector3)beginAxesOffset);
        targetLocalPosition.y += offsetY;
        targetLocalPosition.x = Mathf.Abs(targetLocalPosition.x) > areaWidth ? areaWidth * Mathf.Sign(targetLocalPosition.x) : targetLocalPosition.x;
        targetLocalPosition.y = Mathf.Abs(targetLocalPosition.y) > areaHeight ? areaHeight * Mathf.Sign(targetLocalPosition.y) : targetLocalPosition.y;
        targetLocalPosition.z = 0;

        // Off-screen targets are reached in one step rather than eased toward.
        factor = Mathf.Abs(targetLocalPosition.x) > beginAxesOffset.x || Mathf.Abs(targetLocalPosition.y) > beginAxesOffset.y ? 1 : factor;

        LocalPosition = Vector3.Lerp(LocalPosition, targetLocalPosition, factor);
    }

    private void UpdateHealth(GamePerson person, int current, int max)
    {
        health.value = current / (float)max;
        // A bar shows only when the enemy is alive and hurt. For example, 95 of 100 gives 0.95, so
        // the bar is visible at alpha 0.5 (or 1 if selected), while 100 of 100 hides it.
        isVisible = health.value < 0.99f && !person.IsDeath;
        if (isVisible)
        {
            if (isSelected)
                TweenToAlpha(1, ShowDone);
            else
                TweenToAlpha(0.5f, ShowDone);
        }
        else
            TweenToAlpha(0, HideDone);
    }

    private void UpdateSelector(bool show)
    {
        isSelected = show;
        // Deselecting falls back to whatever the health rule allows: half alpha if hurt, hidden if
        // not.
        if (show)
            TweenToAlpha(1, ShowDone);
        else if (isVisible)
            TweenToAlpha(0.5f, ShowDone);
        else
            TweenToAlpha(0, ShowDone);
    }

    private void DeathOwner(GamePerson person)
    {
        TweenToAlpha(0, Relese);
        // Unsubscribing now stops later health or selection events from starting a new tween. A
        // new tween would clear the pending Relese callback. The owner reference itself is kept
        // until Relese.
        owner.OnHealthChanged -= UpdateHealth;
        owner.OnSelectionChanged -= UpdateSelector;
        owner.OnDeath -= DeathOwner;
    }

    private void Update()
    {
        if (owner != null && !owner.IsDeath)
            UpdatePosition(owner.infoBarPivot.position, Time.deltaTime * moveSpeedFactor);
    }

    private void OnDestroy()
    {
        Relese();
    }

    private void ShowDone()
    {
        if (OnShow != null)
            OnShow();
    }

    private void HideDone()
    {
        if (OnHide != null)
            OnHide();
    }

    private void Relese()
    {
        GetComponent<UIWidget>().alpha = 0;
        // Resetting the bar to full means a pooled bar does not flash the old enemy's health
        // before Init sets the new value.
        health.value = 1;

        if (owner != null)
        {
            owner.OnHealthChanged -= UpdateHealth;
            owner.OnSelectionChanged -= UpdateSelector;
            owner.OnDeath -= DeathOwner;
        }
        owner = null;

        if (OnRelese != null)
            OnRelese(this);

        Reset();
    }

    private void Reset()
    {
        OnShow = null;
        OnHide = null;
        OnRelese = null;
        // The flags are cleared so a reused bar starts hidden and unselected.
        isSelected = false;
        isVisible = false;
    }

    private void TweenToAlpha(float alpha, EventDelegate.Callback callback)
    {
        TweenAlpha tween = TweenAlpha.Begin(gameObject, 0.2f, alpha);
        // Only the newest fade's callback survives. Any tween started after DeathOwner would
        // replace the pending Relese.
        tween.onFinished.Clear();
        tween.onFinished.Add(new EventDelegate(callback));
    }

    public bool IsShow
    {
        get
        {
            return GetComponent<UIWidget>().alpha > 0;
        }
    }
}
