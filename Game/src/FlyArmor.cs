/*
 * Enemy that alternates between a visible phase of visibleTime seconds and an invisible phase of
 * invisibleTime seconds, using two timers whose timeouts hand control back and forth. While
 * invisible, its meshes fade to partial alpha, its particles and shadow are hidden, and its
 * sensors switch to invisible mode. Once it targets an AltarHero, the cycle is blocked until the
 * next Spawn. Death and OnDestroy unhook every handler that Spawn attached.
 */
using UnityEngine;

public class FlyArmor : Enemy
{
    #region Properties

    public override string Type { get { return EnemyType.FlyArmor.ToString(); } }

    public Timer InvisibilityTimer { get { return invisibilityTimer ?? (invisibilityTimer = SingletonMonoBehaviour<TimerManager>.Instance.GetTimer(gameObject, false)); } }
    public Timer VisibilityTimer { get { return visibilityTimer ?? (visibilityTimer = SingletonMonoBehaviour<TimerManager>.Instance.GetTimer(gameObject, false)); } }

    /// <summary>
    /// Reports invisibility only from the invisibility timer and ignores the cast-based check in
    /// Enemy.
    /// </summary>
    public override bool IsInvisible { get { return InvisibilityTimer.IsStarted; } }

    #endregion

    #region Fields

    [SerializeField]
    private float invisibleTime = 10;
    [SerializeField]
    private float visibleTime = 5;

    private Sensor[] sensors;

    /// <summary>
    /// Set when an AltarHero is targeted; it stops new invisible phases and new visible countdowns.
    /// </summary>
    private bool isBlockedAbility = false;

    private Timer invisibilityTimer;
    private Timer visibilityTimer;

    #endregion

    protected override void Spawn()
    {
        base.Spawn();

        isBlockedAbility = false;

        VisibilityTimer.OnTimeOutTick -= StartInvisible;
        VisibilityTimer.OnTimeOutTick += StartInvisible;

        InvisibilityTimer.OnTimeOutTick -= EndInvisible;
        InvisibilityTimer.OnTimeOutTick += EndInvisible;

        OnLastTargetChanged -= TargetChanged;
        OnLastTargetChanged += TargetChanged;

        sensors = GetComponents<Sensor>();

        // Starts in the visible state and begins the first visibility countdown.
        EndInvisible(null);
    }

    private void TurnOnInvisible()
    {
        if (isBlockedAbility)
            return;

        // Tweens each mesh's alpha to 0.6.
        foreach (var mesh in meshes)
            TweenAlpha.Begin(mesh, 0.1f, 0.6f);

        foreach (var particle in particles)
            particle.SetActive(false);

        shadow.gameObject.SetActive(false);

        foreach (var s in sensors)
            s.SwitchInvisibleMode(true);
    }

    private void TurnOffInvisible()
    {
        foreach (var mesh in meshes)
            TweenAlpha.Begin(mesh, 0.1f, 1);

        foreach (var particle in particles)
            particle.SetActive(true);

        for (int i = 0; i < sensors.Length; i++)
            sensors[i].SwitchInvisibleMode(false);

        shadow.gameObject.SetActive(true);
    }

    /// <summary>
    /// Fired when the visible phase ends; it starts the invisible phase.
    /// </summary>
    private void StartInvisible(Timer timer)
    {
        VisibilityTimer.StopTimer();
        InvisibilityTimer.StartTimer(invisibleTime);
        TurnOnInvisible();
    }

    /// <summary>
    /// Also used directly with null; it shows the enemy and restarts the visible countdown unless
    /// the ability is blocked.
    /// </summary>
    private void EndInvisible(Timer timer)
    {
        InvisibilityTimer.StopTimer();
        TurnOffInvisible();
        if (!isBlockedAbility)
            VisibilityTimer.StartTimer(visibleTime);
    }

    /// <summary>
    /// Targeting an AltarHero makes the enemy visible for good and stops listening for target
    /// changes.
    /// </summary>
    private void TargetChanged(GamePerson owner, GamePerson target)
    {
        if (target is AltarHero)
        {
            isBlockedAbility = true;
            OnLastTargetChanged -= TargetChanged;
            EndInvisible(null);
        }
    }

    protected override void Death()
    {
        VisibilityTimer.OnTimeOutTick -= StartInvisible;
        InvisibilityTimer.OnTimeOutTick -= EndInvisible;
        OnLastTargetChanged -= TargetChanged;
        base.Death();
    }

    protected override void OnDestroy()
    {
        VisibilityTimer.OnTimeOutTick -= StartInvisible;
        InvisibilityTimer.OnTimeOutTick -= EndInvisible;
        OnLastTargetChanged -= TargetChanged;
        base.OnDestroy();
    }
}
