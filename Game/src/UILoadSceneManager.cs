/*
 * Keeps the loading-screen panel root that fits the device class reported by
 * UIManager.ScreenOfMobile, destroying the other root and activating the kept one.
 */
using UnityEngine;

public class UILoadSceneManager : CachedMonoBehaviour {

    [SerializeField]
    private GameObject panelsForTablet;

    [SerializeField]
    private GameObject panelsForPhone;

    private void Awake() {
        if(UIManager.ScreenOfMobile) {
            Destroy(panelsForTablet);
            panelsForPhone.SetActive(true);
        } else {
            Destroy(panelsForPhone);
            panelsForTablet.SetActive(true);
        }
    }
}
