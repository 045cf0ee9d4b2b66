/*
 * Hero portrait on a selection screen that keeps a selected flag and plays a selector tween. A
 * click, wired in Start only when the avatar is available, selects it once and raises OnSelected
 * with its hero type, and it stays selected until Deselect clears the flag. The public Select and
 * Deselect change the state without raising the event; they animate only after Show, and otherwise
 * jump the tween to its starting point for the next play.
 */
using System;
using UnityEngine;

public class ChooseHeroAvatar : MonoBehaviour
{
    [SerializeField]
    bool available;
    [SerializeField]
    HeroType type;
    [SerializeField]
    UISprite icon;
    [SerializeField]
    TweensPlayer selector;


    bool isSelected;
    bool isShow;

    public event Action<HeroType> OnSelected;


    void Start()
    {
        icon.atlas = available ? SingletonMonoBehaviour<AtlasesManager>.Instance.NormalAbilitiesAtlas : SingletonMonoBehaviour<AtlasesManager>.Instance.BWAbilitiesAtlas;
        if (available)
            UIEventListener.Get(gameObject).onClick = Select;
    }

    void Select(GameObject target)
    {
        if (!isSelected)
        {
            isSelected = true;

            selector.PlayForward();

            if (OnSelected != null)
            {
                OnSelected(type);
            }
        }
    }

    public HeroType Type
    {
        get { return type; }
    }

    public void Select()
    {
        if (isShow)
        {
            selector.PlayForward();
        }
        else
        {
            selector.ResetForReversePlaying();
        }
        
        isSelected = true;
    }
    public void Deselect()
    {
        if (isShow)
        {
            selector.PlayReverse();
        }
        else
        {
            selector.ResetForForwardPlaying();
        }

        isSelected = false;
    }

    public void Show()
    {
        isShow = true;
    }
    public void Hide()
    {
        isShow = false;
    }
}
