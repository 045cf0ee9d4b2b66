/*
 * Fills the name, short info and description labels from an ability, then shows the panel through
 * the base PanelControl.
 */
using UnityEngine;

public class MultiplayerAbilityDescriptionPanelControl : PanelControl
{
    private const float SHOW_DURATION = 2F;

    [SerializeField]
    private UILabel nameLbl;
    [SerializeField]
    private UILabel shortInfoLbl;
    [SerializeField]
    private UILabel descriptionLbl;

    public void ShowDescription(MultiplayerAbilityBase ability)
    {
        nameLbl.text        = ability.Name;
        shortInfoLbl.text   = ability.ShortInfo;
        descriptionLbl.text = ability.Description;

        Show();
    }
}
