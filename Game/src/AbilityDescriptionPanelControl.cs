/*
 * Fills the name, short-info and description labels from an ability and then shows the panel
 * through the inherited Show.
 */
using UnityEngine;

public class AbilityDescriptionPanelControl : PanelControl
{
	private const float SHOW_DURATION = 2f;
	
	[SerializeField]
	private UILabel nameLbl;
	
	[SerializeField]
	private UILabel shortInfoLbl;
	
	[SerializeField]
	private UILabel descriptionLbl;
	
	public void ShowDescription(AbilityBase ability)
	{
		this.nameLbl.text = ability.Name;
		this.shortInfoLbl.text = ability.ShortInfo;
		this.descriptionLbl.text = ability.Description;
		
		this.Show();
	} // ShowDescription()
} // AbilityDescriptionPanelControl class
