/*
 * Keeps an ally's health bar over the ally on screen for as long as the ally exists, including
 * through deaths and respawns. Init binds the bar, shows current health, fades it in and places it
 * at once. Death only fades the bar out, so the bar stays bound and reappears when the ally spawns
 * again. Relese, which is public and also runs on destroy, unbinds the owner, notifies the pool
 * through OnRelese and clears all listeners.
 */
using System;
using UnityEngine;

public class HeroAllyInfoBar : CachedMonoBehaviour
{
    public event Action OnShow;
    public event Action OnHide;
    public event Action<HeroAllyInfoBar> OnRelese;

    [SerializeField]
    private float offsetY;
    [SerializeField]
    private float moveSpeedFactor;
    [SerializeField]
    private UIProgressBar health;

    private Ally owner;

    /// <summary>
    /// These are screen sizes captured at creation; target positions are clamped to plus or minus
    /// the full width and height.
    /// </summary>
    private int areaHeight = Screen.height;
    private int areaWidth = Screen.width;
    private Vector2 beginAxesOffset = new Vector2(Screen.width, Screen.height) / 2.0f;

    public void Init(Ally owner)
    {
        this.owner = owner;
        // Each handler is removed before being added, so calling Init again for the same ally does
        // not double the callbacks.
        owner.OnHealthChanged -= UpdateHealth;
        owner.OnHealthChanged += UpdateHealth;
        owner.OnSpawn -= RespawnOwner;
        owner.OnSpawn += RespawnOwner;
        owner.OnDeath -= DeathOwner;
        owner.OnDeath += DeathOwner;

        UpdateHealth(owner, owner.Health, owner.MaxHealth);
        // Unlike the boss bar, this bar fades itself in during Init, which is why the pool does
        // not call Show.
        TweenToAlpha(1, ShowDone);
        UpdatePosition(owner.infoBarPivot.position, 1.0f);
    }

    public bool IsMyOwner(Hero hero)
    {
        // The bar reports whether it belongs to the given hero by comparing references. It returns
        // false once released, because owner is then null.
        return owner != null && owner == hero;
    }

    private void UpdatePosition(Vector3 ownerPosition, float factor)
    {
        Vector3 targetLocalPosition = UIManager.ScreenCoef * (Camera.main.WorldToScreenPoint(ownerPosition) - (Vector3)beginAxesOffset);
        targetLocalPosition.y += offsetY;
        targetLocalPosition.x = Mathf.Abs(targetLocalPosition.x) > areaWidth ? areaWidth * Mathf.Sign(targetLocalPosition.x) : targetLocalPosition.x;
        targetLocalPosition.y = Mathf.Abs(targetLocalPosition.y) > areaHeight ? areaHeight * Mathf.Sign(targetLocalPosition.y) : targetLocalPosition.y;
        targetLocalPosition.z = 0;

        // Unlike the enemy bars, an off-screen target is not snapped to; the bar always eases by
        // the given factor.
        LocalPosition = Vector3.Lerp(LocalPosition, targetLocalPosition, factor);
    }

    private void UpdateHealth(GamePerson person, int current, int max)
    {
        health.value = current / (float)max;
    }

    private void DeathOwner(GamePerson person)
    {
        // The bar hides but keeps its subscriptions, so RespawnOwner can bring it back.
        TweenToAlpha(0, HideDone);
    }

    private void RespawnOwner(GamePerson person)
    {
        // The bar snaps to the title pivot before fading in, so it does not glide over from where
        // the ally died.
        UpdatePosition(person.titleBarPivot.position, 1.0f);
        TweenToAlpha(1, ShowDone);
    }

    private void Update()
    {
        if (owner != null && !owner.IsDeath)
            UpdatePosition(owner.infoBarPivot.position, 0.5f);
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

    public void Relese()
    {
        GetComponent<UIWidget>().alpha = 0;

        if (owner != null)
        {
            owner.OnHealthChanged -= UpdateHealth;
            owner.OnSpawn -= RespawnOwner;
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
    }

    private void TweenToAlpha(float alpha, EventDelegate.Callback callback)
    {
        // Each new fade clears the callback of the previous one on this object, so only the most
        // recent fade's completion runs.
        TweenAlpha tween = TweenAlpha.Begin(gameObject, 0.2f, alpha);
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
