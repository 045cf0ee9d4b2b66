/*
 * Binds a HUD item to an effect: it sets the effect's icon and shows or hides the item by whether
 * the effect is active.
 */
using UnityEngine;

public class HudDisplayedEffectsPanelItem : DisplayedEffectsPanelItem
{
	[SerializeField]
	private UISprite iconSprt;

	public override void Init(IDisplayedEffect targetEffect)
	{
		effect = targetEffect;

		iconSprt.spriteName = effect.EffectIconName;

		if (effect.EffectIsActive)
			Show();
		else
			Hide();
	}
}
