/*
 * Drives one boost button in a pre-game selection screen. Init binds the control to a boost id,
 * fills its title, icon and owned count, installs the click handler, and shows it as selected if
 * the id is already in BoostsManager.BoostsForGame. A click removes the id if it is selected, or
 * adds it if the player owns at least one. Otherwise the boosters shop opens and TrySelectBooster
 * is subscribed to OnBoostsChanged, so a later purchase of this boost adds it to the game
 * selection. Relese removes that subscription.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BoosterControl
{
    [SerializeField]
    private GameObject selector;

    [SerializeField]
    private UIButton btn;

    [SerializeField]
    private UILabel count;
    
    [SerializeField]
    private UILabel title;
    
    [SerializeField]
    private UISprite icon;
    
    [SerializeField]
    private Transform staticStatePivot;
    
    [SerializeField]
    private Transform activeStatePivot;

    private string boostId;

    public void SetIcon(string iconName)
    {
        icon.spriteName = iconName;
    }

    public void SetTitle(string name)
    {
        title.text = name;
    }

    public void SetCount(int value)
    {
        count.text = value.ToString();
    }

    public void Init(BoostBase boost)
    {
        // Dropping any subscription left over from an earlier shop visit keeps a re-initialised
        // control from reacting to an old listen.
        PlayersManager.OnBoostsChanged -= TrySelectBooster;

        boostId = boost.Id;

        SetTitle(boost.Name.Localized());
        SetIcon(boost.IconName);
        SetCount(PlayersManager.Instance.HowManyBoostsIHave(boostId));
        
        // Clearing first keeps repeated Init calls from stacking several click handlers.
        btn.onClick.Clear();
        btn.onClick.Add(new EventDelegate(OnClick));
                
        if (BoostsManager.BoostsForGame.Contains(boostId))
        {
            ActivateBoosterButton();
        }
        else
        {
            DeactivateBoosterButton();
        }
    }

    public void OnClick()
    {
        if (BoostsManager.BoostsForGame.Contains(boostId))
        {
            // The list is read, changed and assigned back so the BoostsForGame setter sees every
            // change.
            var boosts = BoostsManager.BoostsForGame;
            boosts.Remove(boostId);
            BoostsManager.BoostsForGame = boosts;

            DeactivateBoosterButton();
        }
        else if (PlayersManager.Instance.HowManyBoostsIHave(boostId) > 0)
        {
            var boosts = BoostsManager.BoostsForGame;
            boosts.Add(boostId);
            BoostsManager.BoostsForGame = boosts;

            ActivateBoosterButton();
        }
        else
        {
            AudioManager.PlayGUIsound(GuiSounds.Click);
            MenuManager.Instance.OnShowShop(ShopType.Boosters);
            // The handler is subscribed only on the shop path, and it removes itself on the next
            // boosts change.
            PlayersManager.OnBoostsChanged += TrySelectBooster;
        }
    }

    public void ShowSelector()
    {
        TweenAlpha.Begin(selector, 0.25f, 1.0f);
    }

    public void HideSelector()
    {
        TweenAlpha.Begin(selector, 0.25f, 0.0f);
    }

    public void Relese()
    {
        PlayersManager.OnBoostsChanged -= TrySelectBooster;
    }

    private void SwitchCounter(bool isOn)
    {
        // The count fades out while the boost is selected and back in when it is deselected.
        TweenAlpha.Begin(count.gameObject, 0.1f, isOn ? 1.0f : 0.0f);
    }

    private void ActivateBoosterButton()
    {
        TweenTransform.Begin(btn.gameObject, 0.25f,
                             btn.transform, activeStatePivot);

        AudioManager.PlayGUIsound(GuiSounds.ChoiceBooster);

        ShowSelector();
        SwitchCounter(false);
    }

    private void DeactivateBoosterButton()
    {
        TweenTransform.Begin(btn.gameObject, 0.25f,
                             btn.transform, staticStatePivot);

        HideSelector();
        SwitchCounter(true);
        // The count is read again here because it may have changed while the boost was selected.
        SetCount(PlayersManager.Instance.HowManyBoostsIHave(boostId));
    }

    private void TrySelectBooster(string boostId, int count)
    {
        // One-shot: the handler unsubscribes on the first boosts change, whichever boost changed.
        PlayersManager.OnBoostsChanged -= TrySelectBooster;

    // Adds the id only when the change concerns this control's boost, it is not already selected,
    // and the new count is positive; the button visuals are not changed here.
    if (this.boostId.Equals(boostId) && !BoostsManager.BoostsForGame.Contains(boostId) && count > 0)
        {
            var boosts = BoostsManager.BoostsForGame;
            boosts.Add(boostId);
            BoostsManager.BoostsForGame = boosts;
        }
    }
}
