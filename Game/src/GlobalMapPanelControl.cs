/*
 * Runs the scrollable, zoomable world map menu: it lays out stage points, hero icon, currency and
 * chest counters, and opens other menus from its buttons. TouchManager events feed Began and Move,
 * which write the Zoom and TargetMapPosition fields. Update then eases the pivotMap transform
 * toward those values each frame. TargetMapPosition clamps to minPos/maxPos, so CalculateLimits
 * must run after any zoom change and before the new target is assigned. Zoom is clamped to the
 * device's range and saved to PlayerPrefs on every write.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class GlobalMapPanelControl : PanelControl, ICounterControl
{
    #region Fields
    private const float LONG_PRESS_TIME = 1f; //in seconds
    private const string ZOOM_KEY = "Zoom_last_value";

    [SerializeField]
    private UIButton storeBtn;
    [SerializeField]
    private UIButton achievementsBtn;
    [SerializeField]
    private UIButton leaderboardBtn;
    [SerializeField]
    private UIButton settingsBtn;
    [SerializeField]
    private UIButton multiplayerBtn;
    [SerializeField]
    private UIButton cooperativeBtn;
    [SerializeField]
    private UIButton chooseHeroBtn;

    [SerializeField]
    private EconomicsButtonsConrol economicButtons;

    [SerializeField]
    private Transform pivotMap;

    [SerializeField]
    private List<StagePointControl> stagePoints = new List<StagePointControl>();
    [SerializeField]
    private UISprite iconHeroSprt;

    [SerializeField]
    private Camera uiCamera;

    [SerializeField]
    private ShopChestCounter allChestsCounter;

    [SerializeField]
    private CloudsPanelControl clouds;

    private Vector2 minPos;
    private Vector2 maxPos;
    private Vector2 halfScreen;

    /// <summary>
    /// Defaults only; Init overwrites the three zoom values with a mobile or non-mobile set before
    /// any other use.
    /// </summary>
    private float maxZoom = 2.5f;
    private float minZoom = 0.3f;
    private float zoom = 1.1f;

    private Vector3 targetMapPosition;

    /// <summary>
    /// Snapshot of the target taken when a touch begins; pan and pinch offsets are added to it
    /// rather than accumulated per move event.
    /// </summary>
    private Vector3 beforeTouchMapPosition;
    private float zoomBefore;

    /// <summary>
    /// While true, Move ignores touches so a scripted camera sequence is not overridden.
    /// </summary>
    private bool manualLock;
    #endregion Fields

    #region Properties
    public bool IsMoving
    {
        get
        {
            // Exact vector equality, which holds once Update has snapped the position onto the
            // target.
            return !pivotMap.localPosition.Equals(TargetMapPosition);
        }
    }

    public bool IsZooming
    {
        get
        {
            return Mathf.Abs(pivotMap.localScale.x - Zoom) > 0.01f;
        }
    }

    private float Zoom
    {
        get
        {
            return zoom;
        }
        set
        {
            // Clamps into [minZoom, maxZoom]; for example, on mobile (1.1 to 2) a value of 2.3
            // becomes 2 and 0.9 becomes 1.1.
            zoom = Mathf.Max(minZoom, Mathf.Min(maxZoom, value));
            FPSdisplay.Log("zoom " + zoom);
            PlayerPrefs.SetFloat(ZOOM_KEY, zoom);
        }
    }

    private Vector3 TargetMapPosition
    {
        get
        {
            return targetMapPosition;
        }
        set
        {
            // Clamps x and y against whatever limits were last computed, so stale limits give a
            // wrong clamp after a zoom change.
            targetMapPosition.Set(Mathf.Max(minPos.x, Mathf.Min(maxPos.x, value.x)),
                                    Mathf.Max(minPos.y, Mathf.Min(maxPos.y, value.y)),
                                    value.z);
        }
    }

    private TouchItem FirstTouch
    {
        get
        {
            return TouchManager.GetTouchItem(0);
        }
    }

    private TouchItem SecondTouch
    {
        get
        {
            return TouchManager.GetTouchItem(1);
        }
    }
    #endregion Properties

    #region MonoBehaviour functions
    /// <summary>
    /// Refreshes stages, hero icon, currencies and chest counter before the base class shows the
    /// panel, then shows the clouds.
    /// </summary>
    public override void Show()
    {
        UpdateStages();

        UpdateHeroIcon(SelectHeroManager.SelectedHero);

        economicButtons.UpdateGold(PlayersManager.Instance.Gold);
        economicButtons.UpdateRune(PlayersManager.Instance.Rune);

        UpdateChestsCounter();

        base.Show();

        clouds.Show();
    }

    protected override void Init()
    {
        if (UIManager.ScreenOfMobile)
        {
            maxZoom = 2;
            minZoom = 1.1f;
            zoom = 1.6f;
        }
        else
        {
            maxZoom = 1.5f;
            minZoom = 0.8f;
            zoom = 1.1f;
        }

        // Removing each handler before adding it keeps a repeated Init from subscribing twice.
        TouchManager.TouchBeganEvent -= Began;
        TouchManager.TouchMoveEvent -= Move;
        TouchManager.TouchEndedEvent -= End;

        TouchManager.TouchBeganEvent += Began;
        TouchManager.TouchMoveEvent += Move;
        TouchManager.TouchEndedEvent += End;

        foreach (StagePointControl point in stagePoints)
        {
            point.OnClick += OnClick;
            // Bonus points also report chest clicks, which go to OnClickChest.
            if (point is BonusStagePointControl)
                ((BonusStagePointControl)point).OnClickChest += OnClickChest;
        }

        storeBtn.onClick.Add(new EventDelegate(OpenRecommendStore));
        achievementsBtn.onClick.Add(new EventDelegate(OpenAchievements));
        leaderboardBtn.onClick.Add(new EventDelegate(OpenLeaderboard));
        settingsBtn.onClick.Add(new EventDelegate(OpenSettings));
        multiplayerBtn.onClick.Add(new EventDelegate(OpenMultiplayer));
        cooperativeBtn.onClick.Add(new EventDelegate(OpenCooperative));
        chooseHeroBtn.onClick.Add(new EventDelegate(OpenChooseHero));

        economicButtons.OnClickGold += OpenGoldStore;
        economicButtons.OnClickRune += OpenRuneStore;

        PlayersManager.OnAdventureProgressChanged += UpdateStages;

        SelectHeroManager.OnSelectHero += UpdateHeroIcon;

        MenuManager.NeedShowGlobalMap += UpdateStages;

        ChestsEffectControl.Instance.ChestsEffectFinished += UpdateChestsCounter;

        halfScreen = new Vector2(Screen.width * UIManager.ScreenCoef / 2f, Screen.height * UIManager.ScreenCoef / 2f);

        CalculateLimits();

        // Places the map at x = 35 at the initial zoom, then clamps via the property and
        // RecalculationMapPosition before snapping the transform onto the clamped target.
        pivotMap.localPosition = new Vector3(35, pivotMap.localPosition.y, pivotMap.localPosition.z);
        pivotMap.localScale = Zoom * Vector3.one;
        TargetMapPosition = pivotMap.localPosition;

        RecalculationMapPosition();

        pivotMap.localPosition = TargetMapPosition;

        CountersManager.RegistrationCounter(CouterValueType.Gold, this);
        CountersManager.RegistrationCounter(CouterValueType.Rune, this);

        // Restores the saved zoom, defaulting to 1 and clamped into the range chosen above; the
        // transform then eases to it in Update.
        Zoom = PlayerPrefs.GetFloat(ZOOM_KEY, 1f);
    }

    protected override void Relese()
    {
        CountersManager.UnregistrationCounter(CouterValueType.Gold, this);
        CountersManager.UnregistrationCounter(CouterValueType.Rune, this);

        PlayersManager.OnGoldCountChanged -= UpdateGold;
        PlayersManager.OnRuneCountChanged -= UpdateRune;
        TouchManager.TouchMoveEvent -= Move;
        TouchManager.TouchBeganEvent -= Began;
        TouchManager.TouchEndedEvent -= End;

        PlayersManager.OnGoldCountChanged -= UpdateGold;
        PlayersManager.OnRuneCountChanged -= UpdateRune;
        PlayersManager.OnAdventureProgressChanged -= UpdateStages;
        SelectHeroManager.OnSelectHero -= UpdateHeroIcon;
        MenuManager.NeedShowGlobalMap -= UpdateStages;
        ChestsEffectControl.Instance.ChestsEffectFinished -= UpdateChestsCounter;
    }

    protected override void Start()
    {
        // Centres on the selected stage with no zoom change and no easing, so the map opens
        // already at that stage.
        FocusToPoint(GetStagePoint(AdventureModeManager.SelectedStage).Position, 0f);

        base.Start();
    }

    private StagePointControl GetStagePoint(StageSettings stage)
    {
        foreach (StagePointControl point in stagePoints)
        {
            if (point.Episode == stage.Episode && point.Stage == stage.Stage && point.Type == stage.Type)
                return point;
        }

        // No match falls back to the first point; an empty list makes this index throw.
        return stagePoints[0];
    }

    private IEnumerator DelayZoom()
    {
        yield return new WaitForSeconds(2f);
        // Zoom comes out negative here and is clamped up to minZoom by the setter.
        Zoom = -1400f / Screen.height;
        RecalculationMapPosition(-1400);
    }

    private void Update()
    {
        if (IsShow)
        {
            // Moves 20% of the remaining distance each frame and snaps once the squared gap is at
            // most 0.005, so motion eases out and then ends exactly on the target.
            if ((pivotMap.localPosition - TargetMapPosition).sqrMagnitude > 0.005f)
            {
                pivotMap.localPosition = Vector3.Lerp(pivotMap.localPosition, TargetMapPosition, 0.2f);
            }
            else if (!pivotMap.localPosition.Equals(TargetMapPosition))
            {
                pivotMap.localPosition = TargetMapPosition;
            }

            // Same easing for scale, compared on the x component only since scale is always
            // uniform.
            if (Mathf.Abs(pivotMap.localScale.x - Zoom) > 0.005f)
            {
                pivotMap.localScale = Vector3.Lerp(pivotMap.localScale, Vector3.one * Zoom, 0.2f);
            }
            else if (pivotMap.localScale.x != Zoom)
            {
                pivotMap.localScale = Vector3.one * Zoom;
            }
        }
    }
    #endregion

    #region ICounterControl implementation
    public void UpdateManual(CouterValueType valueType)
    {
        switch (valueType)
        {
            case CouterValueType.Gold:
                {
                    economicButtons.UpdateGold(PlayersManager.Instance.Gold);

                    break;
                }
            case CouterValueType.Rune:
                {
                    economicButtons.UpdateRune(PlayersManager.Instance.Rune);

                    break;
                }
        }
    }

    /// <summary>
    /// Detaches the change events so the currency labels change only through UpdateManual.
    /// </summary>
    public void SetManualUpdateMode()
    {
        PlayersManager.OnGoldCountChanged -= UpdateGold;
        PlayersManager.OnRuneCountChanged -= UpdateRune;
    }

    public void SetAutomaticalUpdateMode()
    {
        // Removes before adding so switching to automatic mode repeatedly leaves one subscription.
        PlayersManager.OnGoldCountChanged -= UpdateGold;
        PlayersManager.OnGoldCountChanged += UpdateGold;
        PlayersManager.OnRuneCountChanged -= UpdateRune;
        PlayersManager.OnRuneCountChanged += UpdateRune;
    }
    #endregion ICounterControl implementation

    #region Functions

    private void UpdateChestsCounter()
    {
        allChestsCounter.UpdateCounter();

        // Shown only when at least one chest is counted; zero hides it.
        if (allChestsCounter.Value > 0)
            allChestsCounter.Show(true);
        else
            allChestsCounter.Hide(true);
    }

    private void UpdateGold(int current, int changeAmount)
    {
        economicButtons.UpdateGold(current);
    }

    private void UpdateRune(int current, int changeAmount)
    {
        economicButtons.UpdateRune(current);
    }

    private void UpdateStages()
    {
        foreach (StagePointControl point in stagePoints)
        {
            point.UpdateControl();
        }
    }

    private void CalculateLimits()
    {
        // Worked case at Zoom 1 with halfScreen (400, 300): minPos = (-112, -2650) and maxPos =
        // (112, -300); if halfScreen.x exceeds Zoom × 512 both x limits become 0.
        minPos = new Vector2(Mathf.Min(0f, (halfScreen.x - (Zoom * 512f))), halfScreen.y - (Zoom * 2950f));
        maxPos = new Vector2(Mathf.Max(0f, (Zoom * 512f) - halfScreen.x), -halfScreen.y);
    }

    private void RecalculationMapPosition(float delta = 0f)
    {
        // Pushes the target by delta along the reversed direction from the point (halfScreen.x, 0)
        // to the midpoint of the first two touches; with delta 0 the result is just
        // beforeTouchMapPosition clamped to the fresh limits.
        Vector2 lastPinchMidPoint = (SecondTouch.position + FirstTouch.position) / 2f;
        Vector3 dir = (lastPinchMidPoint - new Vector2(halfScreen.x, 0f)).normalized * -1;

        CalculateLimits();

        TargetMapPosition = beforeTouchMapPosition + dir * delta * UIManager.ScreenCoef;
    }

    private void RepositionInLimits()
    {
        TargetMapPosition.Set(Mathf.Max(minPos.x, Mathf.Min(maxPos.x, TargetMapPosition.x)),
                                    Mathf.Max(minPos.y, Mathf.Min(maxPos.y, TargetMapPosition.y)),
                                    TargetMapPosition.z);
    }

    private void Began(object sender, TouchManagerEventArgs e)
    {
        // Each new touch resets the pan origin to the current target.
        beforeTouchMapPosition = TargetMapPosition;
        
        // zoomBefore is captured only when two touches are present, so a pinch's zoom is measured
        // from its own start.
        if (!FirstTouch.Equals(TouchItem.zero) && !SecondTouch.Equals(TouchItem.zero))
            zoomBefore = Zoom;
    }

    private void Move(object sender, TouchManagerEventArgs e)
    {
        if (IsShow && !manualLock)
        {
            // Ignores moves without a first touch or while another menu state is active.
            if (FirstTouch == TouchItem.zero || MenuManager.CurrentState != MenuStateEnum.GlobalMap)
                return;
            
            if (SecondTouch != TouchItem.zero)
            {   
            
    #region Zoom
                TouchItem finger1 = FirstTouch;
                TouchItem finger2 = SecondTouch;
                // Pinch amount is the change in finger spacing since the touches started, divided
                // by screen height: spacing 200 → 300 on a 1000 px screen gives 0.1, so Zoom
                // becomes zoomBefore + 0.1.
                float scalingCoef =
                        (finger1.position - finger2.position).magnitude -
                        (finger1.startPosition - finger2.startPosition).magnitude;

                scalingCoef /= Screen.height;

                // Spreading at max zoom or pinching at min zoom returns before the position is
                // touched.
                if ((Zoom >= maxZoom && scalingCoef > 0) || (Zoom <= minZoom && scalingCoef < 0))
                    return;
                
                Zoom = zoomBefore + scalingCoef;
                RecalculationMapPosition(scalingCoef);
    #endregion Zoom
            }
            else if (FirstTouch.startPosition == e.Touch.startPosition)
            {
                TargetMapPosition = beforeTouchMapPosition + (Vector3)((e.Touch.position - e.Touch.startPosition) * UIManager.ScreenCoef);
            }
        }
    }

    private void End(object sender, TouchManagerEventArgs e)
    {
    }

    private void FocusToPoint(Vector3 target, float deltaZoom, bool immediately = true)
    {
        // Changes zoom first so the limits and scaling below use the new value.
        Zoom += deltaZoom;
        Vector3 point = uiCamera.WorldToScreenPoint(target);
        point.Set(point.x, point.y, 0);
        Vector3 basicVector = new Vector3(-point.x * deltaZoom, -point.y * deltaZoom, 0);
        // Offset from the point's screen position to the screen centre; with point (600, 300),
        // centre (400, 300), ScreenCoef 1 and Zoom 1 and no zoom change, the target moves by
        // (-200, 0).
        Vector3 parasitecVector = (Vector3)UIManager.HalfScreen - point;

        CalculateLimits();
        
        TargetMapPosition += (basicVector + parasitecVector) * UIManager.ScreenCoef * Zoom;

        // Without immediately, the transform only eases to the new values in Update.
        if (immediately)
        {
            pivotMap.localScale = Vector3.one * Zoom;
            pivotMap.localPosition = TargetMapPosition;
        }
    }

    private IEnumerator SecondTutorialAnimation()
    {
        // Zooms in by 0.5 on the second stage point, holds for 3 seconds, zooms back out, and only
        // then releases touch control.
        manualLock = true;

        yield return new WaitForSeconds(0.5f);
        FocusToPoint(stagePoints[1].Position, 0.5f);

        yield return new WaitForSeconds(3f);
        FocusToPoint(stagePoints[1].Position, -0.5f);

        yield return new WaitForSeconds(0.5f);
        manualLock = false;
    }
    #endregion Functions

    #region Buttons functions

    private void OpenChooseHero()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);
        MenuManager.Instance.OnShowChooseHero();
    }

    private void OpenRuneStore()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);
        MenuManager.Instance.OnShowStore(StoreType.Rune);
    }

    private void OpenGoldStore()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);
        MenuManager.Instance.OnShowStore(StoreType.Gold);
    }

    private void OpenRecommendStore()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);
        // Opens the chest shop when the player owns chests or has a recorded last opened chest;
        // otherwise the special offers shop.
        if (PlayersManager.Instance.HowManyChestsIHave() > 0 || !PlayersManager.Instance.LastOpenChest.IsNullOrEmpty())
            MenuManager.Instance.OnShowShop(ShopType.Chests);
        else
            MenuManager.Instance.OnShowShop(ShopType.Special);
    }

    private void OpenStartStagePanel()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);
        
        MenuManager.Instance.OnShowStartStage();
    }

    private void OpenAchievements()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);

        MenuManager.Instance.OnShowAchievments();
    }

    private void OpenLeaderboard()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);

        MenuManager.Instance.OnShowLeaderboard(LeaderboardType.League);
    }

    private void OpenSettings()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);

        MenuManager.Instance.OnShowGameSettings();
    }

    private void OpenMultiplayer()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);
        // Checks server availability first, then the social login, which receives this method as
        // its callback.
        if (!SocketIONetworkConnection.IsServerAvaliable)
        {
            MenuManager.Instance.OnShowServerDoesntAvaliable();
        }
        else if (!FacebookManager.IsLoggedIn)
        {
            MenuManager.Instance.OnShowNeedLoginFB(OpenMultiplayer);
            return;
        }
        else
        {
            MenuManager.Instance.OnShowMultiplayer();
        }
    }

    private void OpenCooperative()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);

        if (!SocketIONetworkConnection.IsServerAvaliable)
        {
            MenuManager.Instance.OnShowServerDoesntAvaliable();
        }
        else
        {
            MenuManager.Instance.OnShowCooperative();
        }
    }

    private void OnClick(StagePointControl stagePoint)
    {
        // The chosen stage is stored globally before the start panel opens so that panel can read
        // it.
        AdventureModeManager.SelectedStage = stagePoint.StageSettings;

        OpenStartStagePanel();
    }

    private void OnClickChest(string chestId)
    {
        Chest chest = MapChestsManager.Instance.GetChest(chestId);

        // Clicks on chests that are not done do nothing, not even the click sound.
        if (!chest.IsDone)
            return;

        AudioManager.PlayGUIsound(GuiSounds.Click);

        MenuManager.Instance.OnShowChestRewards(chest);
    }
    #endregion Buttons functions

    #region NotificationHandlers
    void UpdateHeroIcon(SelectHeroManager.HeroInfoContainer newHero)
    {
        iconHeroSprt.spriteName = AtlasesManager.Instance.GetHeroIconNameBy(newHero.HeroType);
        AtlasesManager.InitPixelPerfectSizeIcon(ref iconHeroSprt, UIManager.ScreenOfMobile);
    }
    #endregion NotificationHandlers
}
