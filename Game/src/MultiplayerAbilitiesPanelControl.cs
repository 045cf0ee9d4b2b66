/*
 * Connects the serialized ability buttons to one shared description panel. Start initialises each
 * button and subscribes to its hold-start, hold-end and click events. Holding a button moves the
 * description to that button and shows its ability, releasing hides it, and clicking runs the
 * ability through OwnerRun.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerAbilitiesPanelControl : CachedMonoBehaviour
{
    [SerializeField] private List<MultiplayerAbilityButton> abilites;
    [SerializeField] private MultiplayerAbilityDescriptionPanelControl description;


    private void Start()
    {
        foreach (MultiplayerAbilityButton ability in abilites)
        {
            // Each button is initialised before its events are subscribed.
            ability.Init();
            ability.OnClampedStarted += OnClampButtonStarted;
            ability.OnClampedEnded += OnClampButtonEnded;
            ability.OnClicked += OnClickedButton;
        }

        // The description starts hidden and appears only while a button is held.
        description.Hide();
    }

    private void OnClampButtonStarted(MultiplayerAbilityButton button)
    {
        // The description takes the button's local position, so both are assumed to share a parent
        // space.
        description.LocalPosition = button.LocalPosition;
        description.ShowDescription(button.CurrentAbility);
    }

    private void OnClampButtonEnded(MultiplayerAbilityButton button)
    {
        description.Hide();
    }

    private void OnClickedButton(MultiplayerAbilityButton button)
    {
        // A click runs the button's current ability directly, with no check in this panel.
        button.CurrentAbility.OwnerRun();
    }
}
