/*
 * Counter-strike buff. Activation at the animator's second custom event starts the cooldown, loads
 * a charge count from EnemyCount and shows an aura over the hero. Each qualifying hit passed to
 * Hit spends one charge, plays a hit effect on the aggressor and, 0.75 s later, strikes that
 * aggressor back. The aura turns off when the charges run out or the owner dies.
 */
using System.Collections;
using UnityEngine;

public class FoxBackstab : AbilityCooldownBase
{
    [SerializeField] private GamePlayEffect hitEffectTemplate;
    [SerializeField] private ParticleSystem auraEffect;

    private Transform effectTransform;

    private Transform EffectTransform
    {
        get { return effectTransform ?? (effectTransform = auraEffect.transform); }
    }

    /// <summary>
    /// Возвращает тип атаки, при которой срабатывает способность
    /// </summary>
    public override AttackTypeEnum Type
    {
        get { return AttackTypeEnum.Second; }
    }

    /// <summary>
    /// Remaining counter-strikes; IsActive is true while this is above zero.
    /// </summary>
    private int hitEnemyCounter;

    /// <summary>
    /// Возвращает значение, указывающее включена ли способность
    /// </summary>
    public override bool IsActive
    {
        get { return hitEnemyCounter > 0; }
    }

    /// <summary>
    /// Damage whose Properties has a "passive" key is ignored and spends no charge. For example,
    /// with 2 charges, two hits each schedule a return strike, and the second one turns the aura
    /// off.
    /// </summary>
    public override void Hit(DamageInfo hitInfo)
    {
        if (owner != null && !hitInfo.Properties.ContainsKey("passive"))
        {
            if (hitEnemyCounter > 0)
            {
                hitEnemyCounter--;
                PlayEffect(hitInfo.Aggressor);
                StartCoroutine("DelayHit", hitInfo);
            }
            if (!IsActive)
            {
                SwitchEffect(false);
            }
        }
    }

    /// <summary>
    /// The return strike deals owner damage times CriticalDamageChance to the aggressor.
    /// StopAllCoroutines in OnDestroy cancels any strike still pending.
    /// </summary>
    private IEnumerator DelayHit(DamageInfo hitInfo)
    {
        yield return new WaitForSeconds(0.75f);
        AttackManager.Instance.Hit(owner, hitInfo.Aggressor, owner.DamageType, owner.Damage * owner.CriticalDamageChance);
    }

    /// <summary>
    /// Keeps the aura 2 units above the owner while charges remain.
    /// </summary>
    private void Update()
    {
        if (owner != null && IsActive)
        {
            EffectTransform.position = owner.Position + Vector3.up * 2;
        }
    }

    private void PlayEffect(GamePerson target)
    {
        var effect = ObjectPoolController.Instantiate(
            hitEffectTemplate.gameObject, target.titleBarPivot.position, Quaternion.identity)
            .GetComponent<GamePlayEffect>();
        // The effect spawns at titleBarPivot and is then moved to infoBarPivot.
        effect.transform.position = target.infoBarPivot.position;
        effect.Init(1);
        effect.Play();
    }

    /// <summary>
    /// Выполняет команду активации способности, возвращает значение, указывающее прошло ли успешно выполнение команды
    /// </summary>
    public override bool Run()
    {
        if (CanActive && !owner.IsDeath)
        {
            StartAnimation(Type);
            // Removing before adding keeps a single subscription if Run is called again before the
            // event.
            owner.Animator.OnCustomTwoCall -= ActivateAbility;
            owner.Animator.OnCustomTwoCall += ActivateAbility;
            owner.OnDeath -= OwnerDeath;
            owner.OnDeath += OwnerDeath;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Активацтя способности
    /// </summary>
    private void ActivateAbility()
    {
        if (owner == null || owner.IsDeath)
        {
            return;
        }
        owner.Animator.OnCustomTwoCall -= ActivateAbility;

        var parameters = Parameters;
        StartCooldown(parameters.Cooldown);
        hitEnemyCounter = parameters.EnemyCount;
        SwitchEffect(true);

        base.Run();
    }

    private void SwitchEffect(bool isOn)
    {
        if (isOn)
        {
            auraEffect.gameObject.SetActive(isOn);
            auraEffect.Play();
        }
        else
        {
            auraEffect.Stop();
            auraEffect.gameObject.SetActive(isOn);
        }
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Death clears every charge and hides the aura.
    /// </summary>
    private void OwnerDeath(GamePerson person)
    {
        owner.OnDeath -= OwnerDeath;
        hitEnemyCounter = 0;
        SwitchEffect(false);
    }
}
