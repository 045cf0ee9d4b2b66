/*
 * Cast that teleports its owner forward along its route each time the cooldown expires, until the
 * owner is hit. Run starts the cooldown timer, and each timeout restarts it and calls Blink. Blink
 * advances blinkDistance along the Route stored in the owner's Mind memory and writes back the
 * next route point index. A hit sets hitted, which stops the cycle until Reset.
 */
using UnityEngine;

public class BlinkCast : CastBase
{
    [SerializeField]
    private float blinkDistance;

    private bool hitted;

    protected override Timer CooldownTimer
    {
        get
        {
            if (cooldownTimer == null)
            {
                cooldownTimer = SingletonMonoBehaviour<TimerManager>.Instance.GetTimer(gameObject, false);
                // Timeout drives the blink cycle through the StopCooldown override.
                cooldownTimer.OnTimeOutTick += StopCooldown;
                cooldownTimer.OnTimeOutTickProgress += CooldownProgress;
            }
            return cooldownTimer;
        }
    }

    public override bool IsFindTarget { get { return !IsActive; } }

    public override bool IsActive { get { return !hitted && CooldownTimer.IsStarted; } }

    public override void Hit(DamageInfo hitInfo)
    {
        if (IsActive)
        {
            Stop();
        }
        // Set even when the cast is not active, so a later Run does nothing until Reset.
        hitted = true;
    }

    protected override void StopCooldown(Timer timer)
    {
        base.StopCooldown(timer);
        if (!hitted)
        {
            // Restarted before blinking, so the next blink comes one Cooldown later.
            timer.StartTimer(Cooldown);
            Blink();
        }
    }

    private void Blink()
    {
        var mind = lastOwner.GetComponent<Mind>();
        Vector3 point = lastOwner.Position;
        int nextRoutePointIndex = mind.Memory.GetItem<int>("nextRoutePointIndex");
        // Returns the landing point and the route index after it; storing that index keeps the
        // Mind's route progress in step with the teleport.
        mind.Memory.GetItem<Route>("EnemyRoute").SkipPartOfRoute(lastOwner.Position, blinkDistance, out point, out nextRoutePointIndex);
        mind.Memory.SetItem("nextRoutePointIndex", nextRoutePointIndex);
        lastOwner.BlinkTo(point);
    }

    public override void Run(GamePerson owner)
    {
        if (!hitted)
        {
            CooldownTimer.StartTimer(Cooldown);
            base.Run(owner);
        }
    }

    public override void Reset()
    {
        hitted = false;
    }
}
