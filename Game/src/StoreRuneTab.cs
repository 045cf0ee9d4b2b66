/*
 * Reacts to the in-app purchase flow within the rune store tab. When a purchase begins, a lock
 * screen fades in. When it ends, the lock screen fades out and is then deactivated. When an
 * operation can't be done, a message panel is shown. Init makes these subscriptions and OnDestroy
 * removes them.
 */
using UnityEngine;

public class StoreRuneTab : StoreTab {

    #region UI variables
    [SerializeField]
    private GameObject lockScreen;
    #endregion

    #region Prefab variables
    [SerializeField]
    private StoreCantDoneOperationControl cantDoneOperationControl;
    #endregion

    #region Methods
    public override void Init() {
        base.Init();

        // Removing before adding keeps a single subscription per event when Init is repeated.
        InAppPurchasesManager.OnPurchaseBegin -= ShowLockScreen;
        InAppPurchasesManager.OnPurchaseBegin += ShowLockScreen;

        InAppPurchasesManager.OnPurchaseEnd -= HideLockScreen;
        InAppPurchasesManager.OnPurchaseEnd += HideLockScreen;

        InAppPurchasesManager.OnCantDoneOperation -= ShowCantDoneOperation;
        InAppPurchasesManager.OnCantDoneOperation += ShowCantDoneOperation;
    }

    private void OnDestroy() {
        InAppPurchasesManager.OnPurchaseBegin -= ShowLockScreen;
        InAppPurchasesManager.OnPurchaseEnd -= HideLockScreen;
        InAppPurchasesManager.OnCantDoneOperation -= ShowCantDoneOperation;
    }

    private void ShowLockScreen() {
        lockScreen.SetActive(true);
        // Clearing onFinished cancels a pending deactivation from a hide that is still fading, so
        // the lock stays active.
        TweenAlpha.Begin(lockScreen, 0.1f, 1f).onFinished.Clear();
    }

    private void HideLockScreen() {
        TweenAlpha tw = TweenAlpha.Begin(lockScreen, 0.1f, 0f);
        tw.onFinished.Clear();
        // Deactivation waits until the 0.1 second fade-out finishes.
        tw.AddOnFinished(delegate { lockScreen.SetActive(false); });
    }

    private void ShowCantDoneOperation() {
        cantDoneOperationControl.Show();
    }
    #endregion
}
