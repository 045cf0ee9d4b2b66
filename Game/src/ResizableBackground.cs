/*
 * Resizes a sprite background to fit the text of its child label. Update compares the label text
 * with the last seen value, and on a change UpdateLabel measures the text at the small font size
 * with free resizing. It then chooses the small, middle or big settings by comparing the printed
 * width against minWidth and maxWidth. UpdateSizes applies the chosen height, a fixed width or the
 * label width plus both side borders, a font size, and an optional fixed label box.
 */
using System;
using UnityEngine;

public class ResizableBackground : CachedMonoBehaviour {

    [SerializeField]
    private int minWidth;

    [SerializeField]
    private int maxWidth;

    [SerializeField]
    private Settings smallSettings;

    [SerializeField]
    private Settings middleSettings;

    [SerializeField]
    private Settings bigSettings;

    private UILabel targetLbl;
    private UISprite backgroundSprt;

    #region Class
    /// <summary>
    /// In Settings, a zero side border means a fixed background width. A zero font size keeps the
    /// measuring font, and a zero label size leaves the label resizing freely.
    /// </summary>
    [Serializable]
    public class Settings {
        [SerializeField]
        private Vector2 backgroundSize;
        [SerializeField]
        private Vector2 labelWidgetSize;
        [SerializeField]
        private int sideBorder;
        [SerializeField]
        private int fontSize;

        #region Getters
        public Vector2 BackgroundSize { get { return backgroundSize; } }
        public Vector2 LabelWidgetSize { get { return labelWidgetSize; } }
        public int SideBorder { get { return sideBorder; } }
        public int FontSize { get { return fontSize; } }
        #endregion
    }
    #endregion

    /// <summary>
    /// Starting empty means the first non-empty text triggers a layout. A label whose text is empty
    /// from the start is never laid out.
    /// </summary>
    private string lastValue = string.Empty;

    #region Cached variables
    private UILabel Label { get { return targetLbl ?? (targetLbl = GetComponentInChildren<UILabel>()); } }
    private UISprite Background { get { return backgroundSprt ?? (backgroundSprt = GetComponent<UISprite>()); } }
    #endregion

    #region Methods
    private void Update() {
        if (!lastValue.Equals(Label.text)) {
            lastValue = Label.text;
            UpdateLabel();
        }
    }

    private void UpdateLabel() {
        // Resetting the font and overflow before measuring makes printedSize the text's natural
        // width at the small font, whatever an earlier call applied. Example: with minWidth 100
        // and maxWidth 200, a printed width of 150 selects the middle settings.
        Label.fontSize = smallSettings.FontSize;
        Label.overflowMethod = UILabel.Overflow.ResizeFreely;

        if (Label.printedSize.x < minWidth) {
            UpdateSizes(smallSettings);
        }
        else if (Label.printedSize.x < maxWidth) {
            UpdateSizes(middleSettings);
        }
        else {
            UpdateSizes(bigSettings);
        }
    }

    private void UpdateSizes(Settings settings) {
        Background.height = (int) settings.BackgroundSize.y;
        if (settings.SideBorder == 0) {
            Background.width = (int) settings.BackgroundSize.x;
        }
        else {
            // Example: a label width of 120 with a side border of 10 gives a background width of
            // 140.
            Background.width = Label.width + 2 * settings.SideBorder;
        }

        if (settings.FontSize != 0) {
            Label.fontSize = settings.FontSize;
        }

        if (!settings.LabelWidgetSize.Equals(Vector2.zero)) {
            // ShrinkContent shrinks the text to fit the fixed box instead of growing the widget.
            Label.overflowMethod = UILabel.Overflow.ShrinkContent;
            Label.width = (int) settings.LabelWidgetSize.x;
            Label.height = (int) settings.LabelWidgetSize.y;
        }
    }
    #endregion
}
