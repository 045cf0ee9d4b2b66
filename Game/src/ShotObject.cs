/*
 * Projectile that homes on a GamePerson. Init stores the damage and target and subscribes to the
 * target's death, StartFlight starts the effects and enables movement, and Update moves the shot
 * each frame toward a point 2 units above the target. A trigger contact with the target, or coming
 * within 0.2 units, applies the damage through AttackManager. If the target dies or is missing
 * first, the shot finishes at the last aim point and calls the damage's NegativeCallback with 0.
 * Either way EndFlight switches the effects, and the DestroySelf coroutine hands the object to
 * ObjectPoolController after the end effect.
 */
using System.Collections;
using UnityEngine;

public class ShotObject : CachedMonoBehaviour
{
    public event System.Action OnStartFlight = null;
    public event System.Action OnEndFlight = null;

    protected enum State
    {
        Start,
        Flight,
        End
    }

    [SerializeField]
    protected ParticleSystem startEffect = null;
    [SerializeField]
    protected string startSoundName = string.Empty;
    [SerializeField]
    protected ParticleSystem flightEffect = null;
    [SerializeField]
    protected string flightSoundName = string.Empty;
    [SerializeField]
    protected ParticleSystem endEffect = null;
    [SerializeField]
    protected string endSoundName = string.Empty;

    [SerializeField]
    protected float speed = 30f;
    /// <summary>
    /// Set by StartFlight and cleared by EndFlight. Update and OnTriggerEnter do nothing while it
    /// is false, which also blocks a second hit.
    /// </summary>
    protected bool isStart = false;
    protected Damage damage;
    protected GamePerson target = null;
    /// <summary>
    /// Distance to the aim point, measured each frame; WithoutTargetBullet reuses it as a squared
    /// travel limit.
    /// </summary>
    protected float dist = 0f;
    protected Vector3 targetPosition = Vector3.zero;
    /// <summary>
    /// Last aim point seen while the target was alive; the shot flies here after the target is
    /// lost.
    /// </summary>
    protected Vector3 lastTargetPosition = Vector3.zero;
    ///// methods /////

    protected virtual void Awake()
    {
        isStart = false;
        damage = null;
        target = null;
    }

    protected virtual void OnTriggerEnter(Collider col)
    {
        // Only the target's own collider counts; any other collider is ignored.
        if (isStart && target != null && col.transform.Equals(target.CachedTransform))
        {
            ActivateDamage();

            EndFlight();

            // Parents the shot to the target so the end effect follows it until DestroySelf
            // unparents it.
            Parent = target.CachedTransform;
            StartCoroutine("DestroySelf");
        }
    }

    public virtual void Init(Damage damage)
    {
        this.damage = damage;
        target = damage.Target;

        // With no target the shot ends at once and is destroyed without flying.
        if (target == null)
        {
            EndFlight();
            StartCoroutine("DestroySelf");
            return;
        }

        // Remove-then-add avoids a double subscription when Init is called again with the same
        // target.
        target.OnDeath -= TargetDead;
        target.OnDeath += TargetDead;

        lastTargetPosition = TargetPosition;

        if (target.IsDeath)
        {
            // An already dead target is dropped at once, so Update flies to the captured position.
            TargetDead(null);
        }
    }

    public virtual void Init(GamePerson target)
    {
        // This overload carries no damage, so ActivateDamage does nothing and no NegativeCallback
        // is called.
        damage = null;
        this.target = target;

        if (target == null)
        {
            EndFlight();
            StartCoroutine("DestroySelf");
            return;
        }

        target.OnDeath -= TargetDead;
        target.OnDeath += TargetDead;

        lastTargetPosition = TargetPosition;

        if (target.IsDeath)
        {
            TargetDead(null);
        }
    }

    public virtual void StartFlight()
    {
        if (OnStartFlight != null)
            OnStartFlight();

        // Start and flight effects play together, and EndFlight stops both.
        PlayEffect(State.Start);
        PlayEffect(State.Flight);

        isStart = true;
    }

    protected Vector3 TargetPosition
    {
        get
        {
            if (target == null)
                return targetPosition;

            // Aims 2 units above the target's position; with no target, the last computed point is
            // returned.
            targetPosition = target.Position;
            targetPosition.y += 2f;

            return targetPosition;
        }
    }

    protected virtual void Update()
    {
        if (!isStart) return;

        if (target == null || target.IsDeath)
        {
            dist = Vector3.Distance(lastTargetPosition, Position);
            // t is the step over the remaining distance, so the shot moves about speed × deltaTime
            // units per frame. Example: speed 30, deltaTime 0.02 and dist 10 give t 0.06, a 0.6
            // unit step.
            Position = Vector3.Lerp(Position, lastTargetPosition, speed * Time.deltaTime / dist);

            // The check uses the distance measured before this frame's step.
            if (dist < 0.2f)
            {
                if (damage != null && damage.NegativeCallback != null)
                {
                    // This branch never applies damage; the callback gets the damage info and 0.
                    damage.NegativeCallback(damage.Info, 0f);
                }

                EndFlight();
                StartCoroutine("DestroySelf");
            }
        }
        else
        {
            lastTargetPosition = TargetPosition;

            dist = Vector3.Distance(lastTargetPosition, Position);
            Position = Vector3.Lerp(Position, lastTargetPosition, speed * Time.deltaTime / dist);

            if (dist < 0.2f)
            {
                ActivateDamage();

                EndFlight();
                StartCoroutine("DestroySelf");
            }
        }

        CachedTransform.LookAt(lastTargetPosition);
    }

    protected virtual void TargetDead(GamePerson person)
    {
        // Only clears the reference; lastTargetPosition keeps the final aim point.
        target = null;
    }

    protected virtual void ActivateDamage()
    {
        if (damage != null)
        {
            SingletonMonoBehaviour<AttackManager>.Instance.Hit(damage);
        }
    }

    protected virtual void EndFlight()
    {
        if (OnEndFlight != null)
            OnEndFlight();

        StopEffect(State.Start);
        StopEffect(State.Flight);
        PlayEffect(State.End);

        isStart = false;
    }

    protected virtual IEnumerator DestroySelf()
    {
        // Waits for the end effect's duration plus 0.1 s, or just 0.1 s without one, before
        // cleanup.
        if (endEffect == null)
        {
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            yield return new WaitForSeconds(endEffect.duration + 0.1f);
        }

        if (target != null)
        {
            target.OnDeath -= TargetDead;
            target = null;
        }

        // Unparents before handing the object to the pool, so it does not stay under the target.
        Parent = null;
        ObjectPoolController.Destroy(gameObject);
    }

    protected virtual void PlayEffect(State state)
    {
        ParticleSystem effect = null;
        string soundName = string.Empty;

        switch (state)
        {
            case State.Start:
                effect = startEffect;
                soundName = startSoundName;
                break;
            case State.Flight:
                effect = flightEffect;
                soundName = flightSoundName;
                break;
            case State.End:
                effect = endEffect;
                soundName = endSoundName;
                break;
        }

        if (!string.IsNullOrEmpty(soundName))
        {
            AudioManager.Play(soundName, Position, null);
        }

        if (effect != null)
        {
            effect.gameObject.SetActive(true);
            effect.Play();
        }
    }

    protected virtual void StopEffect(State state)
    {
        ParticleSystem effect = null;
        string soundName = string.Empty;

        switch (state)
        {
            case State.Start:
                effect = startEffect;
                break;
            case State.Flight:
                effect = flightEffect;
                soundName = flightSoundName;
                break;
            case State.End:
                effect = endEffect;
                break;
        }

        // Only the flight sound is stopped here; start and end sounds are left to finish.
        if (!string.IsNullOrEmpty(soundName) && AudioManager.IsPlaying(soundName))
        {
            AudioManager.Stop(soundName);
        }

        if (effect != null)
        {
            effect.Stop();
            effect.gameObject.SetActive(false);
        }
    }

    protected virtual void OnDestroy()
    {
        // Repeats DestroySelf's unsubscription for a shot destroyed directly, and stops all three
        // effects.
        if (target != null)
        {
            target.OnDeath -= TargetDead;
        }

        StopEffect(State.Start);
        StopEffect(State.Flight);
        StopEffect(State.End);

        OnStartFlight = null;
        OnEndFlight = null;

        damage = null;
        target = null;
    }

}
