/*
 * Provides a base store tab that shows and hides by setting its root widget's alpha and forwards
 * requests to open a store. Init wires the tab click and subscribes to each item's
 * OnNeedOpenStore. A tab click or an item request then raises this tab's OnNeedOpenStore with a
 * store type. Show refreshes every item's info before making the tab visible.
 */
using System;
using UnityEngine;

public class StoreTab : MonoBehaviour {
    public event Action<StoreType> OnNeedOpenStore;

    #region UI variables
    [SerializeField]
    protected UIEventListener showListener;
    #endregion

    [SerializeField]
    protected StoreType type;

    [SerializeField]
    protected StoreItem[] items;

    #region Cached variables
    private UIWidget root;
    private UIWidget Root { get { return root ?? (root = GetComponent<UIWidget>()); } }
    #endregion

    public StoreType Type {
        get { return type; }
    }

    #region Mono
    public virtual void Init() {
        // Assigning the handler replaces any earlier click handler on the listener.
        showListener.onClick = TabClicked;

        foreach (var item in items) {
            item.Init();
            // Removing before adding prevents double forwarding if Init is repeated.
            item.OnNeedOpenStore -= OpenStore;
            item.OnNeedOpenStore += OpenStore;
        }
    }
    #endregion

    #region Methods
    public bool IsShow {
        // Any alpha above zero, including partway through a fade, counts as shown.
        get { return Root.alpha > 0f; }
    }

    public void Show() {
        foreach (var item in items) {
            item.UpdateInfo();
        }

        Root.alpha = 1f;
    }

    public void Hide() {
        Root.alpha = 0f;
    }
    #endregion

    #region Callbacks
    private void OpenStore(StoreType storeType) {
        if (OnNeedOpenStore != null) {
            OnNeedOpenStore(storeType);
        }
    }

    private void TabClicked(GameObject target) {
        AudioManager.PlayGUIsound(GuiSounds.Click);
        
        OpenStore(type);
    }
    #endregion
}
