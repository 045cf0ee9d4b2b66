/*
 * Drives one multiplayer ability button. It looks up its ability by the serialized id, shows that
 * ability's cooldown and the hero's mana on a lock progress control and a mana indicator, and
 * turns press timing into events. Init must run first, since it sets the icon and subscribes the
 * cooldown and mana handlers. Update then polls the NGUI button state each frame. A release before
 * CLAMPED_TIME seconds raises OnClicked. Holding at least that long raises OnClampedStarted once,
 * and the later release raises OnClampedEnded.
 */
using System;
using UnityEngine;

public class MultiplayerAbilityButton : CachedMonoBehaviour
{
    /// <summary>
    /// Hold time in seconds that separates a click from a long press.
    /// </summary>
    public const float CLAMPED_TIME = 1f;
    [SerializeField]
    private string                  id;
    [SerializeField]
    private GameObject              manaIdentifier;
    [SerializeField]
    private ProgressControl         lockPrg;       
    [SerializeField]
    private UISprite                iconSprt;

    private UIButton                        button;
    private UIButtonColor.State             lastState;
    private bool                            wasEvent;
    private float                           pressedTime;
    private MultiplayerAbilityBase          currentAbility;

    public event Action<MultiplayerAbilityButton>           OnClampedStarted;
    public event Action<MultiplayerAbilityButton>           OnClampedEnded;
    public event Action<MultiplayerAbilityButton>           OnClicked;

    /// <summary>
    /// Fetched from the mode manager on first use and cached; a null lookup is retried on every
    /// access.
    /// </summary>
    public MultiplayerAbilityBase       CurrentAbility  { get { return currentAbility = currentAbility ?? SingletonMonoBehaviour<MultiplayerModeManager>.Instance.GetAbilityBy(id); } }
    public string                       Id              { get { return id; } }
    public ProgressControl              LockPrg         { get { return lockPrg; } }
    public UIButton                     Button          { get { return button = button ?? GetComponent<UIButton>(); } }

    public void Init()
    {
        // Without an ability the button gets no icon and no subscriptions.
        if (CurrentAbility == null)
        {
            return;
        }

        iconSprt.spriteName = CurrentAbility.IconName;

        CurrentAbility.OnOwnerAbilityCooldownStarted += CooldownStarted;
        CurrentAbility.OnOwnerAbilityCooldownEnded += CooldownEnded;
        CurrentAbility.OnOwnerAbilityCooldownRemainingTimeChange += CooldownRemainingTime;
        HeroManager.OnHeroManaChanged += HeroManaChanged;

        lockPrg.HideProgress();
        lockPrg.HideTimer();
    }
    private void CooldownStarted(MultiplayerAbilityBase ability)
    {
        lockPrg.ShowProgress(0);
    }
    private void CooldownEnded(MultiplayerAbilityBase ability)
    {
        lockPrg.HideProgress();
        lockPrg.HideTimer();
    }
    private void CooldownRemainingTime(float time)
    {
        // Rounds to the nearest whole second for non-negative times: 2.4 gives 2 and 2.6 gives 3.
        lockPrg.UpdateTimer((int)(time + 0.5f));
    }
    private void HeroManaChanged(Hero hero, int current, int maxMana)
    {
        UpdateManaIdentifier();
    }
    private void UpdateManaIdentifier()
    {
        if (CurrentAbility == null)
        {
            manaIdentifier.SetActive(true);
        }
        else
        {
            // The indicator is visible when the ability is missing or lacks mana.
            manaIdentifier.SetActive(!CurrentAbility.EnoughMana);
        }
    }

    private void Update()
    {
        if (CurrentAbility == null)
        {
            return;
        }

        if (Button.state == UIButtonColor.State.Pressed)
        {
            // Once the long press has fired, further held frames do nothing until release.
            if (wasEvent)
            {
                return;
            }

            lastState = UIButtonColor.State.Pressed;

            pressedTime += Time.deltaTime;

            // wasEvent is set only when a listener exists, so with no listener the hold time keeps
            // accumulating.
            if (pressedTime >= CLAMPED_TIME && OnClampedStarted != null)
            {
                wasEvent = true;
                OnClampedStarted(this);
            }
        }
        else
        {
            // Only the first frame after a press ends raises an event. A hold of 0.4 s gives
            // OnClicked, and a hold of 1.3 s gives OnClampedEnded.
            if (lastState == UIButtonColor.State.Pressed)
            {
                if (pressedTime < CLAMPED_TIME)
                {
                    if (OnClicked != null)
                    {
                        OnClicked(this);
                    }
                }
                else
                {
                    if (OnClampedEnded != null)
                    {
                        OnClampedEnded(this);
                    }
                }
            }

            pressedTime = 0;
            wasEvent = false;
        }

        lastState = Button.state;
    }

    private void OnDestroy()
    {
        HeroManager.OnHeroManaChanged -= HeroManaChanged;
        OnClampedStarted = null;
        OnClicked = null;
    }
}
