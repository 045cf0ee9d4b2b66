/*
 * Adds passive poison to the hero's attacks. Once the ability is upgraded, each Attack adds a
 * magic damage-per-second effect to the outgoing damage before passing it to the base Attack. With
 * no owner, nothing is forwarded.
 */
using System;
using UnityEngine;

public class SnakePoisonedBlades : AbilityBase, IDisplayedEffect
{
    #region Interface properties
    
    public override AttackTypeEnum Type     { get { return AttackTypeEnum.Default; } }
    public string EffectIconName            { get { return "effect_icon_snake_poisoned_blades"; } }
    public bool   EffectIsActive            { get { return upgraded; } }
    public string EffectName                { get { return "DisplayedEffect_Snake_PoisonedBlades_name"; } }
    #endregion
    #region Instance methods

    public override void Attack(Damage attackInfo)
    {
        if (owner != null)
        {
            if (upgraded)
            {
                var parameters = Parameters;
                // The total poison is Time times DamageCoef times owner damage. For example, Time
                // 4, DamageCoef 0.25 and owner damage 80 pass a total of 80 together with a time
                // of 4.
                attackInfo.Effects.Add(new EffectDamagePerSecond(parameters.Time, parameters.Time * parameters.DamageCoef * owner.Damage, owner, Helper.Hash("DamageClass", "Poison"), DamageTypeEnum.Magic)); 
            }

            base.Attack(attackInfo);
        }
    }

    #endregion
}
