/*
 * Layers the effects of troubles over another parameters container. Each numeric stat reads the
 * child's value as a base, asks every trouble in the list for an adjustment computed from that
 * same base, counts only troubles whose IsActive is true, and adds the sum to the base. The three
 * status flags are the child's flag ORed with the flags of active troubles, while Health and Mana
 * are plain stored values that never consult the child. Add, Remove, Clear and every summing pass
 * take the same lock, so a pass sees the list unchanged from start to end.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Обеспечивает хранение, предоставление и информирование характеристик проблем.
/// </summary>
public class TroublesContainer : IParametersContainer {
    /// <summary>
    /// Дочерний контейнер
    /// </summary>
    private IParametersContainer childContainer = null;

    /// <summary> 
    /// Лист содержащий проблемы
    /// </summary>
    private readonly List<TroubleBase> troubles = new List<TroubleBase>();

    /// <summary>
    /// Обьект обеспечивающий многопоточность
    /// </summary>
    private readonly object accesLocker = new object();

    /// <summary>
    /// Дочерний контейнер
    /// </summary>
    public IParametersContainer ChildContainer {
        get {
            return childContainer;
        }
    }

    /// <summary>
    /// The child supplies every base value; each stat getter dereferences it, so a null child makes
    /// those getters throw NullReferenceException.
    /// </summary>
    public TroublesContainer(IParametersContainer childContainer) {
        this.childContainer = childContainer;
    }

    /// <summary>
    /// Получить все проблемы
    /// </summary>
    /// <returns>Массив проблем</returns>
    public TroubleBase[] GetAllTroubles() {
        // Returns a fresh copy, so changing the returned array leaves the container's list
        // untouched.
        return troubles.ToArray();
    }

    /// <summary>
    /// Добавление проблемы.
    /// </summary>
    /// <param name="newTrouble">Проблема, которую необходимо добавить.</param>
    public void Add(TroubleBase newTrouble) {
        lock (accesLocker) {
            // A trouble already in the list, by the list's default equality, is not added again,
            // so it cannot be counted twice in a sum.
            if (!troubles.Contains(newTrouble)) {
                troubles.Add(newTrouble);
            }
        }
    }

    /// <summary>
    /// Удаление проблемы.
    /// </summary>
    /// <param name="trouble">Удаляемая проблема.</param>
    public bool Remove(TroubleBase trouble) {
        lock (accesLocker) {
            // Returns false when the trouble was not in the list.
            return troubles.Remove(trouble);
        }
    }

    /// <summary>
    /// Очистка контейнера.
    /// </summary>
    public void Clear() {
        lock (accesLocker) {
            troubles.Clear();
        }
    }

    /// <summary>
    /// Суммарный уровень силы.
    /// </summary>
    public float Strength {
        get {
            // Example: child strength 20 and one active trouble whose GetStrength returns -(20 *
            // 0.25) = -5 gives 15. Two such troubles each see the base 20, not the reduced value,
            // so the result is 20 - 5 - 5 = 10 rather than a compounded 11.25.
            float baseValue = ChildContainer.Strength;
            return baseValue + GetStrength(baseValue);
        }
    }

    /// <summary>
    /// Суммарный уровень ловкости.
    /// </summary>
    public float Agility {
        get {
            float baseValue = ChildContainer.Agility;
            return baseValue + GetAgility(baseValue);
        }
    }

    /// <summary>
    /// Суммарный уровень интеллекта.
    /// </summary>
    public float Intelligence {
        get {
            float baseValue = ChildContainer.Intelligence;
            return baseValue + GetIntelligence(baseValue);
        }
    }

    /// <summary>
    /// Суммарный уровень очков жизни.
    /// </summary>
    public int Health { get; set; }

    /// <summary>
    /// Суммарный уровень регенерации очков жизни.
    /// </summary>
    public float HealthRegeneration {
        get {
            float baseValue = ChildContainer.HealthRegeneration;
            return (baseValue) + GetHealthRegeneration(baseValue);
        }
    }

    /// <summary>
    /// Суммарный уровень максимального значения очков жизни.
    /// </summary>
    public int MaxHealth {
        get {
            // Integer adjustments are summed as ints; for example a base of 75 with a trouble
            // returning (int)(75 * 0.1 + 0.5) = 8 gives 83, so any rounding happens per trouble
            // before summing.
            int baseValue = ChildContainer.MaxHealth;
            return (baseValue) + GetMaxHealth(baseValue);
        }
    }

    /// <summary>
    /// Суммарный уровень очков маны.
    /// </summary>
    public int Mana { get; set; }

    /// <summary>
    /// Суммарный уровень регенерации очков маны.
    /// </summary>
    public float ManaRegeneration {
        get {
            float baseValue = ChildContainer.ManaRegeneration;
            return (baseValue) + GetManaRegeneration(baseValue);
        }
    }

    /// <summary>
    /// Суммарный уровень максимального значения очков маны.
    /// </summary>
    public int MaxMana {
        get {
            int baseValue = ChildContainer.MaxMana;
            return (baseValue) + GetMaxMana(baseValue);
        }
    }

    /// <summary>
    /// Суммарный уровень урона.
    /// </summary>
    public float Damage {
        get {
            // Adjustments of opposite sign cancel in the sum: with base 10, a trouble returning
            // -(10 * 0.2) = -2 and another returning 10 * 0.5 = 5 give 10 + 3 = 13.
            float baseValue = ChildContainer.Damage;
            return (baseValue) + GetDamage(baseValue);
        }
    }

    /// <summary>
    /// Тип урона.
    /// </summary>
    public DamageTypeEnum DamageType { get { return ChildContainer.DamageType; } }

    /// <summary>
    /// Суммарное сопротивление к физическому урону.
    /// </summary>
    public float PhysicsResist {
        get {
            float baseValue = ChildContainer.PhysicsResist;
            return (baseValue) + GetPhysicsResist(baseValue);
        }
    }

    /// <summary>
    /// Суммарное сопротивление к магическому урону.
    /// </summary>
    public float MagicResist {
        get {
            float baseValue = ChildContainer.MagicResist;
            return (baseValue) + GetMagicResist(baseValue);
        }
    }

    /// <summary>
    /// Суммарная скорость передвижения.
    /// </summary>
    public float MoveSpeed {
        get {
            // No clamping is applied in these getters, so adjustments larger than the base in the
            // opposite direction carry the result past zero, for example base 4 and a trouble
            // returning -(4 * 1.5) = -6 yielding -2.
            float baseValue = ChildContainer.MoveSpeed;
            return (baseValue) + GetMoveSpeed(baseValue);
        }
    }

    /// <summary>
    /// Суммарная скорость нанесения урона.
    /// </summary>
    public float AttackSpeed {
        get {
            float baseValue = ChildContainer.AttackSpeed;
            return (baseValue) + GetAttackSpeed(baseValue);
        }
    }

    /// <summary>
    /// Суммарный шанс уклонения.
    /// </summary>
    public float DodgeChance {
        get {
            float baseValue = ChildContainer.DodgeChance;
            return (baseValue) + GetDodgeChance(baseValue);
        }
    }

    /// <summary>
    /// Суммарный шанс критической атаки.
    /// </summary>
    public float CriticalChance {
        get {
            float baseValue = ChildContainer.CriticalChance;
            return (baseValue) + GetCriticalChance(baseValue);
        }
    }

    /// <summary>
    /// Суммарный шанс двойного урона от критической атаки.
    /// </summary>
    public float CriticalDamageChance {
        get {
            float baseValue = ChildContainer.CriticalDamageChance;
            return (baseValue) + GetCriticalDamageChance(baseValue);
        }
    }

    /// <summary>
    /// Суммарная дальность атаки.
    /// </summary>
    public int AttackRange {
        get {
            int baseValue = ChildContainer.AttackRange;
            return (baseValue) + GetAttackRange(baseValue);
        }
    }

    /// <summary>
    /// Суммарная дальность обзора.
    /// </summary>
    public float VisualRange {
        get {
            float baseValue = ChildContainer.VisualRange;
            return (baseValue) + GetVisualRange(baseValue);
        }
    }

    /// <summary>
    /// Неуязвимость (нельзя нанести урон).
    /// </summary>
    public bool IsImmortal {
        get {
            // Each active trouble ORs its own flag in; for an inactive one the conditional yields
            // the current value, and OR-ing a value with itself leaves it unchanged. So once the
            // child or any active trouble reports true the result stays true, and it is false only
            // when all of them report false.
            bool isImmortal = ChildContainer.IsImmortal;
            DoForAll((trouble) => {
                isImmortal |= trouble.IsActive ? trouble.IsImmortal : isImmortal;
            });
            return isImmortal;
        }
    }

    /// <summary>
    /// Статус Оглушения (невозможность совершить действие).
    /// </summary>
    public bool IsStun {
        get {
            // Same OR rule as IsImmortal: true if the child or any active trouble reports a stun.
            bool isStun = ChildContainer.IsStun;
            DoForAll((trouble) => {
                isStun |= trouble.IsActive ? trouble.IsStun : isStun;
            });
            return isStun;
        }
    }

    /// <summary>
    /// Невидимость (нельзя попасть атаке).
    /// </summary>
    public bool IsInvisible {
        get {
            // Same OR rule, applied to invisibility.
            bool isInvisible = ChildContainer.IsInvisible;
            DoForAll((trouble) => {
                isInvisible |= trouble.IsActive ? trouble.IsInvisible : isInvisible;
            });
            return isInvisible;
        }
    }

    private float GetStrength(float baseValue) {
        // The per-stat helpers all share this shape: start at zero, add each trouble's answer for
        // the given base through DoForAll, and return only the adjustment, leaving the caller to
        // add the base.
        float sum = 0f;
        DoForAll((trouble) => {
            // Troubles that are not active add zero. A trouble keeping TroubleBase's IsActive,
            // such as the wave troubles, counts whenever it is in the list, while a
            // TroubleLongBase counts only while its activity timer is started.
            sum += trouble.IsActive ? trouble.GetStrength(baseValue) : 0f;
        });
        return sum;
    }

    private float GetAgility(float baseValue) {
        float sum = 0f;
        DoForAll((trouble) => {
            sum += trouble.IsActive ? trouble.GetAgility(baseValue) : 0f;
        });
        return sum;
    }

    private float GetIntelligence(float baseValue) {
        float sum = 0f;
        DoForAll((trouble) => {
            sum += trouble.IsActive ? trouble.GetIntelligence(baseValue) : 0f;
        });
        return sum;
    }

    private float GetDamage(float baseDamage) {
        float sum = 0f;
        DoForAll((trouble) => {
            sum += trouble.IsActive ? trouble.GetDamage(baseDamage) : 0f;
        });
        return sum;
    }

    private float GetPhysicsResist(float basePhysicsResist) {
        float sum = 0f;
        DoForAll((trouble) => {
            sum += trouble.IsActive ? trouble.GetPhysicsResist(basePhysicsResist) : 0f;
        });
        return sum;
    }

    private float GetMagicResist(float baseMagicResist) {
        float sum = 0f;
        DoForAll((trouble) => {
            sum += trouble.IsActive ? trouble.GetMagicResist(baseMagicResist) : 0f;
        });
        return sum;
    }

    private int GetArmor(int baseArmor) {
        // The int variants sum with int arithmetic, taking each trouble's returned int as is.
        int sum = 0;
        DoForAll((trouble) => {
            sum += trouble.IsActive ? trouble.GetArmor(baseArmor) : 0;
        });
        return sum;
    }

    private float GetAttackSpeed(float baseAttackSpeed) {
        float sum = 0f;
        DoForAll((trouble) => {
            sum += trouble.IsActive ? trouble.GetAttackSpeed(baseAttackSpeed) : 0f;
        });
        return sum;
    }

    private float GetMoveSpeed(float baseMoveSpeed) {
        float sum = 0f;
        DoForAll((trouble) => {
            sum += trouble.IsActive ? trouble.GetMoveSpeed(baseMoveSpeed) : 0f;
        });
        return sum;
    }

    private float GetDodgeChance(float baseDodgeChance) {
        float sum = 0f;
        DoForAll((trouble) => {
            sum += trouble.IsActive ? trouble.GetDodgeChance(baseDodgeChance) : 0f;
        });
        return sum;
    }

    private float GetCriticalChance(float baseCriticalChance) {
        float sum = 0f;
        DoForAll((trouble) => {
            sum += trouble.IsActive ? trouble.GetCriticalChance(baseCriticalChance) : 0f;
        });
        return sum;
    }

    private float GetCriticalDamageChance(float baseCriticalDamageChance) {
        float sum = 0f;
        DoForAll((trouble) => {
            sum += trouble.IsActive ? trouble.GetCriticalDamageChance(baseCriticalDamageChance) : 0f;
        });
        return sum;
    }

    private float GetHealthRegeneration(float baseHealthRegeneration) {
        float sum = 0f;
        DoForAll((trouble) => {
            sum += trouble.IsActive ? trouble.GetHealthRegeneration(baseHealthRegeneration) : 0f;
        });
        return sum;
    }

    private int GetMaxHealth(int baseValue) {
        int sum = 0;
        DoForAll((trouble) => {
            // Adds each trouble's already-rounded int, as in the MaxHealth example above.
            sum += trouble.IsActive ? trouble.GetMaxHealth(baseValue) : 0;
        });
        return sum;
    }

    private float GetManaRegeneration(float baseManaRegeneration) {
        float sum = 0f;
        DoForAll((trouble) => {
            sum += trouble.IsActive ? trouble.GetManaRegeneration(baseManaRegeneration) : 0f;
        });
        return sum;
    }

    private int GetMaxMana(int baseValue) {
        int sum = 0;
        DoForAll((trouble) => {
            sum += trouble.IsActive ? trouble.GetMaxMana(baseValue) : 0;
        });
        return sum;
    }

    private int GetAttackRange(int baseAttackRange) {
        int sum = 0;
        DoForAll((trouble) => {
            sum += trouble.IsActive ? trouble.GetAttackRange(baseAttackRange) : 0;
        });
        return sum;
    }

    private float GetVisualRange(float baseVisualRange) {
        float sum = 0f;
        DoForAll((trouble) => {
            sum += trouble.IsActive ? trouble.GetVisualRange(baseVisualRange) : 0f;
        });
        return sum;
    }

    /// <summary>
    /// Выполняет заданную функцию для каждой проблемы из контейнера.
    /// </summary>
    /// <param name="action">Выполняемый делегат</param>
    private void DoForAll(Action<TroubleBase> action) {
        // The lock is held for the whole loop, so an Add, Remove or Clear from another thread
        // waits until the pass ends and the sum never mixes two versions of the list.
        lock (accesLocker) {
            for (int i = 0; i < troubles.Count; i++) {
                // Troubles are visited in insertion order, which matters only for floating-point
                // rounding of the sum.
                action(troubles[i]);
            }
        }
    }
}
