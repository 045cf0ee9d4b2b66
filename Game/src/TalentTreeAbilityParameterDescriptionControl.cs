/*
 * Shows and updates a description panel for the selected talent-tree parameter. UpdateDescription
 * fills it, and MoveToImmediately snaps it to a target on non-mobile screens. While the panel is
 * shown, Update sets the description window's y to the negated y of the background every frame.
 * Show and Hide change the delay of the object's alpha tween, and the upgrade and back clicks play
 * a sound and raise events.
 */
using System;
using UnityEngine;

public class TalentTreeAbilityParameterDescriptionControl : PanelControl {

    #region Events
    public event Action OnClickUpgrade;
    public event Action OnClickBack;
    #endregion

    #region UI
    [SerializeField]
    private GameObject root;
    [SerializeField]
    private Transform descriptionWindow;
    [SerializeField]
    private Transform background;

    [SerializeField]
    private UIButton upgradeBtn;

    [SerializeField]
    private AncherToggle backgroundAncherToggle;

    [SerializeField]
    private UIEventListener backBtn;

    [SerializeField]
    private UILabel nameLbl;

    [SerializeField]
    private UILabel descriptionLbl;

    [SerializeField]
    private UILabel shortInfoLbl;

    [SerializeField]
    private TalentTreeAbilityParameterIcon icon;
    #endregion 
  
    #region Methods
    protected override void Init() {
        upgradeBtn.onClick.Add(new EventDelegate(ClickUpgrade));
        backBtn.onClick = delegate { ClickBack(); };
    }

    public void UpdateDescription(ILevel level, IInfo info, bool canUpgrade) {
        icon.UpdateIcon(level, info, SelectHeroManager.SelectedHeroType);

        // The upgrade button shows only when the level can be raised, upgrading is allowed and the
        // level isn't at its maximum. The optional background toggle follows the same flag.
        bool upgradeBtnActivity = level.IsAvailableToLevelUp && canUpgrade && !(level.Level == level.MaxLevel);
        upgradeBtn.gameObject.SetActive(upgradeBtnActivity);
        if (backgroundAncherToggle != null) {
            backgroundAncherToggle.IsToggle = upgradeBtnActivity;
        }

        nameLbl.text = info.Name;
        descriptionLbl.text = info.Description;
        shortInfoLbl.text = info.ShortInfo;
    }

    public void MoveToImmediately(Transform target) {
        if (!UIManager.ScreenOfMobile) {
            // A zero duration makes the tween jump to the target's transform at once.
            TweenTransform.Begin(root, 0f, target);
        }
    }

    private void ClickUpgrade() {
        AudioManager.PlayGUIsound(GuiSounds.Upgrade);
        if (OnClickUpgrade != null) {
            OnClickUpgrade();
        }
    }

    private void ClickBack() {
        AudioManager.PlayGUIsound(GuiSounds.ClickBackward);
        if (OnClickBack != null) {
            OnClickBack();
        }
    }

    private void Update() {
        if (state != VisualState.Show)
            return;

        Vector3 targetPos = descriptionWindow.localPosition;
        // Example: a background at y 40 puts the window at y -40, with its x and z unchanged.
        targetPos.y = -background.localPosition.y;
        descriptionWindow.localPosition = targetPos;
    }

    public override void Show() {
        base.Show();

        // Sets a 0.1 second delay on the object's TweenAlpha after showing, and Hide puts it back
        // to zero.
        GetComponent<TweenAlpha>().delay = 0.1f;
    }

    public override void Hide() {
        base.Hide();

        GetComponent<TweenAlpha>().delay = 0f;
    }
    #endregion
}
