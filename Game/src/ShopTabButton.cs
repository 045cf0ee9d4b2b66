/*
 * Tab button that switches its icon sprite and selector tween between the selected and default
 * states and shows or hides its paired ShopTab. A click only raises the static OnTabClicked; the
 * listener decides which buttons to Show or Hide.
 */
using UnityEngine;

public class ShopTabButton : MonoBehaviour {

    public static System.Action<ShopType> OnTabClicked;

    [SerializeField]
    private ShopType type;

    [SerializeField]
    private ShopTab tab;

    [SerializeField]
    private UISprite icon;
    [SerializeField]
    private string defaultIconName;
    [SerializeField]
    private string selectedIconName;

    [SerializeField]
    private TweensPlayer selector;

    [SerializeField]
    private UIButton button;

    private void Start() {
        // Every button starts in the default state until a listener calls Show on it.
        Unselected();

        button.onClick.Add(new EventDelegate(OpenTab));
    }

    private void OpenTab() {
        AudioManager.PlayGUIsound(GuiSounds.Click);
        if (OnTabClicked != null) {
            OnTabClicked(type);
        }
    }

    private void Selected() {
        icon.spriteName = selectedIconName;

        // The selector tween is optional.
        if (selector != null) {
            selector.PlayForward();
        }
    }

    private void Unselected() {
        icon.spriteName = defaultIconName;

        if (selector != null) {
            selector.PlayReverse();
        }
    }

    public ShopType Type {
        get {
            return type;
        }
    }

    public ShopTab Tab {
        get {
            return tab;
        }
    }

    public virtual void Show() {
        Selected();
        tab.Show();
    }

    public virtual void Hide() {
        Unselected();
        tab.Hide();
    }
}
