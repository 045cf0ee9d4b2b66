/*
 * Makes a talent-tree node clickable and keeps the level and info it was last given. UpdateInfo
 * stores both, redraws the icon on the same object and sets the optional name label. A click
 * raises OnClick with this button only after UpdateInfo has supplied a non-null level.
 */
using System;
using UnityEngine;

/// <summary>
/// The required icon component guarantees that the Icon lookup finds it.
/// </summary>
[RequireComponent(typeof(TalentTreeAbilityParameterIcon))]
public class TalentTreeAbilityParameterButton : CachedMonoBehaviour {

    public event Action<TalentTreeAbilityParameterButton> OnClick;

    #region Variables
    [SerializeField]
    private string nodeId;
    [SerializeField]
    private UILabel nameLbl;

    private ILevel levelInfo;
    private IInfo baseInfo;
    #endregion

    #region Cached variables
    private TalentTreeAbilityParameterIcon icon;
    #endregion

    #region Getters
    public ILevel LevelInfo {
        get { return levelInfo; }
    }
    public IInfo BaseInfo {
        get { return baseInfo; }
    }
    public string NodeId {
        get { return nodeId; }
    }
    #endregion

    #region Methods
    public void InitLevel(ILevel level) {
        // Gives the icon its level without drawing anything or setting levelInfo, so clicks are
        // still ignored afterwards.
        Icon.Init(level);
    }

    public void UpdateInfo(ILevel level, IInfo info, HeroType hero) {
        levelInfo = level;
        baseInfo = info;

        Icon.UpdateIcon(level, info, hero);
        if (nameLbl != null) {
            nameLbl.text = info.Name;
        }
    }
    #endregion

    #region Cached
    private TalentTreeAbilityParameterIcon Icon { get { return icon ?? (icon = GetComponent<TalentTreeAbilityParameterIcon>()); } }
    #endregion

    #region Mono
    private void Start() {
        // Assigning the handler replaces any earlier click handler on this object's listener.
        UIEventListener.Get(gameObject).onClick = Click;
    }
    #endregion

    #region Callbacks
    private void Click(GameObject target) {
        if (levelInfo != null && OnClick != null) {
            OnClick(this);
        }
    }
    #endregion
}
