using System.Collections;
using UnityEngine;

/// <summary>
/// Passive. Once Level is above 0, every basic attack poisons and slows its target through a
/// callback on the Damage.
/// </summary>
public class HawkCripplingShot : AbilityBase, IDisplayedEffect
{
    
	/// <summary>
	/// Seconds, shared by both the damage-over-time and the slowdown.
	/// </summary>
	public float duration = 5;
    /// <summary>
    /// Возвращает тип атаки, при которой срабатывает способность
    /// </summary>
    public override AttackTypeEnum Type
    {
        get { return AttackTypeEnum.Default; }
    }

    public string EffectIconName { get { return "effect_icon_crippling_shot"; } }

    public bool EffectIsActive { get { return upgraded; } }

    public string EffectName { get { return "DisplayedEffect_Hawk_CripplingShot_name"; } }


    /// <summary>
    /// Обрабатывает атаку производимую основной стею
    /// </summary>
    /// <param name="attackInfo">Информация об атаке</param>
    public override void Attack(Damage attackInfo)
    {
        if (Level <= 0)
        {
            return;
        }
        attackInfo.AddPositiveCallback(SetEffects);
	}

	void SetEffects(DamageInfo damageInfo, float actualDamageAmount)
	{
		// The callback may run after the owner is gone, hence the null check.
		if (owner != null)
		{
			var parameters = Parameters;
			var target = damageInfo.Target.GetComponent<GamePerson>();
			// The amount passed is owner.Damage × DamageCoef × duration. E.g. 20 × 0.1 × 5 = 10.
			target.AddEffect(new EffectDamagePerSecond(duration, 
                owner.Damage * parameters.DamageCoef * duration, 
			    damageInfo.Aggressor, new Hashtable(), damageInfo.Type));
			target.AddEffect(new EffectSlowdown(duration, parameters.SlowdownMoveCoef));
		}
	}

	/// <summary>
	/// Выполняет команду активации способности, возвращает значение, указывающее прошло ли успешно выполнение команды
	/// </summary>
	public override bool Run()
	{
	    return false;
	}

	public override void Stop()
    {
    }
}
