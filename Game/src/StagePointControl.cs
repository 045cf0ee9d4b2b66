/*
 * Drives one stage marker on the global map from AdventureModeManager data. UpdateControl hides
 * the marker when no settings exist for its episode, stage and type, or shows it as locked, open
 * or passed with its stars. It plays a one-time opening effect the first time an unpassed unlocked
 * stage is shown, and raises OnClick for unlocked stages.
 */
using UnityEngine;
using System;

public class StagePointControl : CachedMonoBehaviour
{
    #region Fields
    [SerializeField]
    protected int episode;
    [SerializeField]
    protected int stage;
    [SerializeField]
    protected StageType type;

    [SerializeField]
    protected GameObject openedPointSprt;
    [SerializeField]
    protected GameObject passedPointSprt;

    [SerializeField]
    protected StarsControl starsControl;

    [SerializeField]
    protected UIButton bodyBtn;

    [SerializeField]
    protected UILabel numberLbl;

    [SerializeField]
    protected TweensPlayer firstOpenEffect;

    [SerializeField]
    protected GameObject icon;

    protected StageSettings stageSettings;
    protected StageInfo stageInfo;
    protected bool isUnlocked;
    #endregion Fields

    #region Events
    public event Action<StagePointControl> OnClick;
    #endregion Events

    #region Properties
    public StageSettings StageSettings
    {
        get { return stageSettings; }
    }

    public int Episode
    {
        get { return episode; }
    }

    public int Stage
    {
        get { return stage; }
    }

    public StageType Type
    {
        get { return type; }
    }

    public int StageNumber
    {
        get { return AdventureModeManager.Instance.GetStageNumber(episode, stage, type); }
    }

    public bool IsUnlocked
    {
        get { return isUnlocked; }
    }
    #endregion Properties

    #region Functions
    public virtual void UpdateControl()
    {
        // Settings are looked up by the serialized episode, stage and type; a null result hides
        // the whole marker.
        stageSettings = AdventureModeManager.Instance.GetStageSettings(episode, stage, type);

        if (stageSettings == null)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        stageInfo = AdventureModeManager.Instance.GetStageInfo(episode, stage, type);

        if (numberLbl != null)
            numberLbl.text = StageNumber.ToString();

        // Unlocked means the stage's unlock condition reports done.
        isUnlocked = stageSettings.ConditionUnlock.IsDone();

        // Stars reset to zero before branching so a locked marker never keeps old stars.
        starsControl.Show(0);
        if (!isUnlocked)
        {
            openedPointSprt.gameObject.SetActive(false);
            passedPointSprt.gameObject.SetActive(false);
            starsControl.gameObject.SetActive(false);

            if (numberLbl != null)
                numberLbl.gameObject.SetActive(false);

            if (icon != null)
                icon.gameObject.SetActive(false);

            return;
        }
        else
        {
            starsControl.gameObject.SetActive(true);

            if (numberLbl != null)
                numberLbl.gameObject.SetActive(true);

            if (icon != null)
                icon.gameObject.SetActive(true);
        }

        // A stage counts as passed once it has at least one star; passed and opened sprites are
        // mutually exclusive.
        bool isPassed = stageInfo.StarsCount > 0;
        openedPointSprt.gameObject.SetActive(!isPassed);
        passedPointSprt.gameObject.SetActive(isPassed);
        starsControl.Show(stageInfo.StarsCount);


        //Сделать проигрывание эффекта открытия, если первый раз
        string key = "openEffect" + episode + stage + type;
        // The key is written before the effect plays, so each key plays the effect once across
        // sessions.
        if (!isPassed && !PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, 1);
            PlayOpenEffect();
        }

    }

    protected virtual void Start()
    {
        // Clearing first leaves ClickPoint as the only click handler.
        bodyBtn.onClick.Clear();
        bodyBtn.onClick.Add(new EventDelegate(ClickPoint));
    }

    protected virtual void Update()
    {
    }

    protected virtual void ClickPoint()
    {
        // Clicks count only on unlocked points and only while the global map is neither moving nor
        // zooming.
        if (OnClick != null && isUnlocked && !UIMenuManager.Instance.GlobalMapIsMoving && !UIMenuManager.Instance.GlobalMapIsZooming)
            OnClick(this);
    }

    protected void PlayOpenEffect()
    {
        firstOpenEffect.ResetForForwardPlaying();
        firstOpenEffect.PlayForward();
    }
    #endregion Functions
}
