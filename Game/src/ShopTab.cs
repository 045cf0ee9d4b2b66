/*
 * Base for shop tabs: each has a ShopType key and a content tween that plays forward to show and
 * in reverse to hide; subclasses fill themselves in Init.
 */
using UnityEngine;

public abstract class ShopTab : MonoBehaviour {

    [SerializeField]
    private ShopType type;

    public ShopType Type {
        get {
            return type;
        }
    }

    [SerializeField]
    private TweensPlayer content;

    public abstract void Init(System.Action<string> selector);

    public virtual void Show() {
        content.PlayForward();
    }

    public virtual void Hide() {
        content.PlayReverse();
    }
}
