/*
 * Base for store entries. Subclasses set price before calling Init, which shows the icon and count
 * and binds the buy button. A click raises OnTryBuy and then calls the subclass's TryBuy.
 */
using UnityEngine;

public abstract class StoreItem : MonoBehaviour {

    [SerializeField]
    protected string priceId;

    [SerializeField]
    protected UILabel count;
    [SerializeField]
    private UISprite icon;
    [SerializeField]
    private string countPostfix;

    [SerializeField]
    private UIButton buyButton;
    [SerializeField]
    private UILabel cost;

    protected StorePrice price;

    public event System.Action<StoreType> OnNeedOpenStore;

    public event System.Action<StoreItem> OnTryBuy;

    public virtual void Init() {
        icon.spriteName = price.IconName;
        UpdateCount();

        // Handlers are cleared first so that repeated Init calls leave one handler.
        buyButton.onClick.Clear();
        buyButton.onClick.Add(new EventDelegate(ClickBuyButton));
    }

    protected virtual void ClickBuyButton() {
        if (OnTryBuy != null) {
            OnTryBuy(this);
        }
        TryBuy();
    }

    protected abstract void TryBuy();

    public virtual void UpdateInfo() {        
    }

    protected void UpdateCost(string value) {
        cost.text = value;
    }

    protected void UpdateCount() {
        count.text = Count;
    }

    protected virtual string Count {
        get {
            // 1500 formats as "1 500". 500 formats with a leading space, which Trim removes. 0
            // formats as a lone space, so only the postfix shows.
            return price.Count.ToString("### ###").Trim() + countPostfix;
        }
    }

    protected void OpenStore(StoreType storeType) {
        if (OnNeedOpenStore != null) {
            OnNeedOpenStore(storeType);
        }
    }
}
