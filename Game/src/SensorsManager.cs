using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Менеджер сенсоров.
/// Существа могут искать цели для атаки через менеджер сенсоров
/// </summary>
public class SensorsManager : SingletonMonoBehaviour<SensorsManager> {
    [SerializeField]
    private AltarHero altar;

    /// <summary>
    /// Вычисляет цели для врага
    /// </summary>
    /// <param name="position">Позиция сенсора</param>
    /// <param name="range">Радиус сенсора</param>
    /// <param name="targets">Буфер, куда добавятся цели</param>
    /// <param name="personType">Типы, по которым будут проводиться поиск целей</param>
    /// <returns>Были ли найдены цели</returns>
    public bool GetTargetsForEnemy(Vector3 position, float range, ref List<GamePerson> targets, PersonType personType) {
        // The caller's buffer is reused, so results from the previous call are dropped.
        targets.Clear();

        // PersonType is a bit mask, so one call can gather several kinds of target.
        if ((personType & PersonType.Hero) != 0) {
            var heroes = SingletonMonoBehaviour<HeroManager>.Instance.GetHeroesInRange(position, range);
            for (int i = 0; i < heroes.Count; i++) {
                if (heroes[i].IsDeath) {
                    continue;
                }
                targets.Add(heroes[i]);
            }
        }

        if ((personType & PersonType.Ally) != 0) {
            var allies = SingletonMonoBehaviour<HeroManager>.Instance.GetAlliesInRange(position, range);
            for (int i = 0; i < allies.Count; i++) {
                if (allies[i].IsDeath) {
                    continue;
                }
                targets.Add(allies[i]);
            }
        }

        if ((personType & PersonType.Altar) != 0 && this.altar != null) {
            // Squared distances avoid square roots.
            var range2 = range * range;
            var sqrDistance = (position - this.altar.Position).sqrMagnitude;
            // A cheap centre check runs first and lets through up to range·√3. For range 2 that is
            // 12 against 4. SqrDistanceTo then decides.
            if (sqrDistance <= 3f * range2 && this.altar.SqrDistanceTo(position) <= range2) {
                targets.Add(this.altar);
            }
        }

        return targets.Count > 0;
    }

    /// <summary>
    /// Вычисляет цели для героя
    /// </summary>
    /// <param name="position">Позиция сенсора</param>
    /// <param name="range">Радиус сенсора</param>
    /// <param name="targets">Буфер, куда добавятся цели</param>
    /// <returns>Были ли найдены цели</returns>
    public bool GetTargetsForHero(Vector3 position, float range, ref List<GamePerson> targets) {
        targets.Clear();

        // Unlike heroes and allies, enemies are added without an IsDeath check.
        var enemies = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(position, range);
        for (int i = 0; i < enemies.Count; i++) {
            targets.Add(enemies[i]);
        }

        return targets.Count > 0;
    }
}
