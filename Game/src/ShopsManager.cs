/*
 * Relays store-open requests as the OnOpenStore event; with no subscribers the request is dropped.
 */
using System;

public class ShopsManager : SingletonMonoBehaviour<ShopsManager> {
    public event Action<StoreType> OnOpenStore;

    public void OpenStore(StoreType storeType) {
        if (this.OnOpenStore != null) {
            this.OnOpenStore(storeType);
        }
    }
}
