/*
 * Drains its owner on each second of the inherited timer: every tick hits the owner with magic
 * damage from the aggressor and heals the aggressor by a fixed amount. The aggressor's death stops
 * the effect. The constructor subscribes to that death and End removes the handler, so the effect
 * holds on to the aggressor until End runs.
 */
using UnityEngine;
using System.Collections;

public class EffectSpiderBite : EffectByTimer
{
    private Hero agressor;
    private float valueOfDamage;
    private int valueOfRegeneration;

    public EffectSpiderBite(Hero agressor, int regeneration, float damage, float duration)
    {
        this.agressor = agressor;
        valueOfDamage = damage;
        valueOfRegeneration = regeneration;

        this.duration = duration;

        agressor.OnDeath += AgressorKilled;
        // The same two flags go with every periodic hit made by SetDamage.
        properties = new Hashtable();
        properties.Add("forced", true);
        properties.Add("passive", true);
    }

    private Timer timer;
    private GamePerson owner;
    private Hashtable properties;

    public override void Start(GamePerson owner)
    {
        base.Start(owner);
        Timer.OnSecondTick -= SetDamage;
        Timer.OnSecondTick += SetDamage;
        this.owner = owner;
    }

    private void SetDamage()
    {
        SingletonMonoBehaviour<AttackManager>.Instance.Hit(agressor, owner, DamageTypeEnum.Magic, valueOfDamage, null, null, properties);
        agressor.AddHealth(valueOfRegeneration);
    }

    private void AgressorKilled(GamePerson agressor)
    {
        agressor.OnDeath -= AgressorKilled;
        StopEffect(Timer);
    }

    protected override void StopEffect(Timer t)
    {
        // Detach before the base stop: its removal runs End, which destroys the timer, and
        // touching Timer after that would make a new one.
        Timer.OnSecondTick -= SetDamage;
        base.StopEffect(t);
    }

    public override void End(GamePerson owner)
    {
        agressor.OnDeath -= AgressorKilled;
        base.End(owner);
        if (timer != null)
        {
            GameObject.Destroy(timer.gameObject);
        }
        timer = null;
    }
}
