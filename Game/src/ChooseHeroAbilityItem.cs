/*
 * List item that shows an ability icon from the coloured or black-and-white atlas, depending on
 * isUnlocked, and raises OnSelectAbility when clicked; Start assigns the click handler, replacing
 * any earlier onClick on that listener.
 */
using System;
using UnityEngine;

public class ChooseHeroAbilityItem : CachedMonoBehaviour
{
    [SerializeField]
    UISprite icon;


    public event Action OnSelectAbility;

    void Start()
    {
        UIEventListener.Get(this.gameObject).onClick = Select;
    }

    void Select(GameObject target)
    {
        if (this.OnSelectAbility != null)
        {
            this.OnSelectAbility();
        }
    }

    public void UpdateItem(HeroType type, string iconName, bool isUnlocked = true)
    {
        icon.atlas = isUnlocked? SingletonMonoBehaviour<AtlasesManager>.Instance.NormalAbilitiesAtlas : SingletonMonoBehaviour<AtlasesManager>.Instance.BWAbilitiesAtlas;
        icon.spriteName = iconName;
    }
}
