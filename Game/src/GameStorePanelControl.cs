/*
 * Shows one StoreTab per store type and passes requests outward: Show(StoreType) shows the
 * matching tab and hides the rest. A tab's request to open another store is raised again as
 * OnShowStore, and the close listener raises OnHideStore. Init wires these handlers, so it has to
 * run before any tab can raise a request.
 */
using UnityEngine;

public class GameStorePanelControl : PanelControl {

    [SerializeField]
    private UIEventListener closeListener;

    [SerializeField]
    private StoreTab[] tabs;

    public event System.Action<StoreType> OnShowStore;
    public event System.Action OnHideStore;

    private void HideStore(GameObject target) {
        AudioManager.PlayGUIsound(GuiSounds.ClickBackward);
        if (OnHideStore != null) {
            OnHideStore();
        }
    }

    public override void Show() {
    }

    public void Show(StoreType storeType) {
        foreach (var item in tabs) {
            if (item.Type == storeType) {
                item.Show();
            } else {
                item.Hide();
            }
        }
        base.Show();        
    }

    protected override void Init() {
        closeListener.onClick = HideStore;
        foreach (var item in tabs) {
            item.OnNeedOpenStore += ShowStore;
            item.Init();
        }
    }

    private void ShowStore(StoreType storeType) {
        if (OnShowStore != null) {
            OnShowStore(storeType);
        }
    }
}
