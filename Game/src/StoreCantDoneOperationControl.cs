/*
 * Dismissable notice faded by an alpha tween; clicking its button hides it and raises OnClick.
 */
using UnityEngine;

public class StoreCantDoneOperationControl : MonoBehaviour {

    [SerializeField]
    private TweenAlpha viewTween;

    [SerializeField]
    private UIEventListener listener;

    public event System.Action OnClick;

    private UIPanel root;
    private UIPanel Root {
        get {
            return root ?? (root = GetComponent<UIPanel>());
        }
    }

    /// <summary>
    /// Counts as shown while any panel alpha remains, including partway through a fade.
    /// </summary>
    public bool IsShow {
        get {
            return Root.alpha > 0f;
        }
    }

    public void Show() {
        // The handler is assigned on every Show, so it never stacks.
        listener.onClick = OnClickButton;

        viewTween.PlayForward();
    }

    public void Hide() {
        viewTween.PlayReverse();
    }

    private void OnClickButton(GameObject target) {
        Hide();
        if (OnClick != null) {
            OnClick();
        }
    }
}
