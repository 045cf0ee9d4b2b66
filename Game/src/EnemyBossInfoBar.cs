/*
 * Keeps a boss's health bar pinned above the boss on screen and fades it in and out. Init binds
 * the bar to one EnemyBoss, shows its current health and places the bar at once; after that,
 * Update eases the bar toward the boss every frame while the boss is alive. When the boss dies,
 * the bar fades out and Relese unbinds it. Relese then fires OnRelese so a pool can take the bar
 * back, and clears all subscribers so the next owner starts clean.
 */
using System;
using UnityEngine;

public class EnemyBossInfoBar : CachedMonoBehaviour
{
    public event Action OnShow;
    public event Action OnHide;
    public event Action<EnemyBossInfoBar> OnRelese;

    [SerializeField]
    private UIProgressBar health;
    [SerializeField]
    private float offsetY;
    [SerializeField]
    private float moveSpeedFactor;
    private EnemyBoss owner;

    /// <summary>
    /// These are read once, when the component is created, so a later resolution change does not
    /// update them. Positions are clamped to plus or minus the full screen size, and half of it
    /// marks the visible area.
    /// </summary>
    private int areaHeight = Screen.height;
    private int areaWidth = Screen.width;
    private Vector2 beginAxesOffset = new Vector2(Screen.width, Screen.height) / 2.0f;

    public void Init(EnemyBoss owner)
    {
        this.owner = owner;
        // Removing before adding keeps exactly one subscription if Init runs again for the same
        // boss.
        owner.OnHealthChanged -= UpdateHealth;
        owner.OnHealthChanged += UpdateHealth;
        owner.OnDeath -= DeathOwner;
        owner.OnDeath += DeathOwner;

        UpdateHealth(owner, owner.Health, owner.MaxHealth);
        // A factor of 1 puts the bar straight on the target instead of easing from wherever a
        // previous owner left it.
        UpdatePosition(owner.infoBarPivot.position, 1.0f);
    }

    private void UpdatePosition(Vector3 ownerPosition, float factor)
    {
        Vector3 targetLocalPosition = UIManager.ScreenCoef * (Camera.main.WorldToScreenPoint(ownerPosition) - (Vector3)beginAxesOffset);
        targetLocalPosition.y += offsetY;
        targetLocalPosition.x = Mathf.Abs(targetLocalPosition.x) > areaWidth ? areaWidth * Mathf.Sign(targetLocalPosition.x) : targetLocalPosition.x;
        targetLocalPosition.y = Mathf.Abs(targetLocalPosition.y) > areaHeight ? areaHeight * Mathf.Sign(targetLocalPosition.y) : targetLocalPosition.y;
        targetLocalPosition.z = 0;

        // If the target is more than half a screen from the centre, the bar jumps there instead of
        // easing. For example, a target x of 1540 against a half width of 960 sets factor to 1.
        factor = Mathf.Abs(targetLocalPosition.x) > beginAxesOffset.x || Mathf.Abs(targetLocalPosition.y) > beginAxesOffset.y ? 1 : factor;

        LocalPosition = Vector3.Lerp(LocalPosition, targetLocalPosition, factor);
    }

    private void UpdateHealth(GamePerson person, int current, int max)
    {
        health.value = current / (float)max;
    }

    private void DeathOwner(GamePerson person)
    {
        // Release waits until the fade-out finishes, so the bar stays bound and visible while it
        // fades.
        TweenToAlpha(0, Relese);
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
        // Alpha is forced to 0 so IsShow reports false at once, even if Relese runs from OnDestroy
        // in the middle of a fade.
        GetComponent<UIWidget>().alpha = 0;

        if (owner != null)
        {
            owner.OnHealthChanged -= UpdateHealth;
            owner.OnDeath -= DeathOwner;
        }
        owner = null;

        // The pool's handler runs before Reset clears the events, otherwise it would never be
        // called.
        if (OnRelese != null)
            OnRelese(this);

        Reset();
    }

    private void Reset()
    {
        OnShow = null;
        OnHide = null;
        OnRelese = null;
    }

    private void TweenToAlpha(float alpha, EventDelegate.Callback callback)
    {
        TweenAlpha tween = TweenAlpha.Begin(gameObject, 0.2f, alpha);
        // Clearing drops the callback of any earlier fade started on this object, so only the
        // latest fade's callback runs; a later Show or Hide therefore cancels a pending release.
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

    public void Show()
    {
        TweenToAlpha(1, ShowDone);
    }

    public void Hide()
    {
        TweenToAlpha(0, HideDone);
    }
}
