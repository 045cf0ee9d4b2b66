/*
 * Shows a popup describing one ability parameter. Show fills the icon, name, description and short
 * info from the given level and info, decides whether the upgrade button appears, stores the
 * target position and resets the cached panel size. The panel is placed later, not in Show. On
 * non-mobile screens, Update notices when the description panel's size differs from the cached one
 * and calls UpdatePosition, which picks one of four offset pairs from the sign of the target's x
 * and whether its y is above -10. The upgrade and back buttons play a sound and then raise
 * ClickUpgrade or ClickBack.
 */
using System;
using UnityEngine;

public class DescriptionAbilityParameters : PanelControl {

    #region Events
    public event Action ClickUpgrade;
    public event Action ClickBack;
    #endregion

    #region UI
    [SerializeField]
    private UIWidget descriptionPanel;

    [SerializeField]
    private UIButton upgradeBtn;

    [SerializeField]
    private UIButton backBtn;

    [SerializeField]
    private UILabel nameLbl;

    [SerializeField]
    private UILabel shortInfoLbl;

    [SerializeField]
    private UILabel descriptionLbl;

    [SerializeField]
    private TalentTreeAbilityParameterIcon icon;

    [SerializeField]
    private Transform descriptionBody;

    [SerializeField]
    private Transform cursorBody;

    [SerializeField]
    private AncherToggle backgroundAncherToggle;
    #endregion

    private Vector3 targetPosition;
    private Vector2 panelSize;

    /// <summary>
    /// Margin subtracted from the panel height when the target is low (y at or below -10). In that
    /// case the body moves up by the panel height less this value.
    /// </summary>
    private float bottomOffset = 80f;

    /// <summary>
    /// Only the x of each description offset is read. The y comes from either 0 or the panel height
    /// minus bottomOffset.
    /// </summary>
    private Vector3 firstQuarterOffsetDescription = new Vector3(244f, -75f);
    private Vector3 secondQuarterOffsetDescription = new Vector3(-244f, -75f);
    private Vector3 thirdQuarterOffsetDescription = new Vector3(-244f, 65f);
    private Vector3 fourthQuarterOffsetDescription = new Vector3(244f, 65f);

    /// <summary>
    /// Only the x of each cursor offset is read. The cursor's y is always the negated y of the
    /// description body, which keeps the cursor at the target while the body moves.
    /// </summary>
    private Vector3 firstQuarterOffsetCursor = new Vector3(-191f, 83f);
    private Vector3 secondQuarterOffsetCursor = new Vector3(191f, 83f);
    private Vector3 thirdQuarterOffsetCursor = new Vector3(191f, -57f);
    private Vector3 fourthQuarterOffsetCursor = new Vector3(-191f, -57f);

    #region Methods
    public void Show(ILevel level, IInfo info, Vector3 targetPosition, bool canUpgrade) {

        icon.UpdateIcon(level, info, SelectHeroManager.SelectedHeroType);

        // The button shows only when the level can be raised, the caller allows upgrading and the
        // level is not equal to its maximum. The background toggle below uses the same condition.
        upgradeBtn.gameObject.SetActive(level.IsAvailableToLevelUp && canUpgrade && !(level.Level == level.MaxLevel));

        nameLbl.text = info.Name;
        descriptionLbl.text = info.Description;
        shortInfoLbl.text = info.ShortInfo;

        if (backgroundAncherToggle != null) {
            backgroundAncherToggle.IsToggle = level.IsAvailableToLevelUp && canUpgrade && !(level.Level == level.MaxLevel);
        }

        base.Show();

        this.targetPosition = targetPosition;

        // Zeroing the cached size makes the next Update see a change and reposition the panel for
        // the new target, unless the panel's own size is also zero.
        panelSize = Vector2.zero;
    }

    private void UpdatePosition(Vector3 targetPosition) {
        icon.LocalPosition = targetPosition;

        // Example: a target at (-100, 20) takes the first branch, so the body goes to (244, 0) and
        // the cursor to (-191, 0) unrotated. A target at (50, -200) with a panel height of 300
        // takes the last branch, so the body goes to (-244, 220) and the cursor to (191, -220).
        if (targetPosition.x < 0f) {
            if (targetPosition.y > -10f) {
                descriptionBody.localPosition = new Vector2(firstQuarterOffsetDescription.x, 0f);
                cursorBody.localPosition = new Vector2(firstQuarterOffsetCursor.x, -descriptionBody.localPosition.y);
                cursorBody.rotation = Quaternion.Euler(0f, 0f, 0f);
            }
            else {
                descriptionBody.localPosition = new Vector2(fourthQuarterOffsetDescription.x, panelSize.y - bottomOffset);
                cursorBody.localPosition = new Vector2(fourthQuarterOffsetCursor.x, -descriptionBody.localPosition.y);
                cursorBody.rotation = Quaternion.Euler(0f, 0f, 0f);
            }
        }
        else {
            if (targetPosition.y > -10f) {
                descriptionBody.localPosition = new Vector2(secondQuarterOffsetDescription.x, 0f);
                cursorBody.localPosition = new Vector2(secondQuarterOffsetCursor.x, -descriptionBody.localPosition.y);
                // A 180-degree turn about Y mirrors the cursor so it points back toward a target
                // on the right half.
                cursorBody.rotation = Quaternion.Euler(0f, 180f, 0f);
            }
            else {
                descriptionBody.localPosition = new Vector2(thirdQuarterOffsetDescription.x, panelSize.y - bottomOffset);
                cursorBody.localPosition = new Vector2(thirdQuarterOffsetCursor.x, -descriptionBody.localPosition.y);
                cursorBody.rotation = Quaternion.Euler(0f, 180f, 0f);
            }
        }
    }
    #endregion

    #region Mono
    protected override void Init() {
        base.Init();

        // The handlers are added to the buttons' click lists once, when the panel initialises.
        upgradeBtn.onClick.Add(new EventDelegate(OnClickUpgrade));
        backBtn.onClick.Add(new EventDelegate(OnClickBack));
    }

    protected virtual void OnClickUpgrade() {
        AudioManager.PlayGUIsound(GuiSounds.Upgrade);
        if (ClickUpgrade != null) {
            ClickUpgrade();
        }
    }

    protected virtual void OnClickBack() {
        AudioManager.PlayGUIsound(GuiSounds.ClickBackward);
        if (ClickBack != null) {
            ClickBack();
        }
    }

    private void Update() {
        // On mobile screens this never runs, so the panel keeps whatever placement it has.
        if (!UIManager.ScreenOfMobile && panelSize != descriptionPanel.localSize) {
            panelSize = descriptionPanel.localSize;
            UpdatePosition(targetPosition);
        }
    }
    #endregion
}
