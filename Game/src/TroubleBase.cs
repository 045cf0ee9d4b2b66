using UnityEngine;

/// <summary>
/// Представляет собой базовый класс проблемы
/// </summary>
public abstract class TroubleBase : MonoBehaviour {
    /// <summary>
    /// Событие на активацию проблемы
    /// </summary>
    public event System.Action<TroubleBase> OnTroubleActivated = null;

    /// <summary>
    /// Название проблемы
    /// </summary>
    [SerializeField]
    private string troubleName = null;

    /// <summary>
    /// Описание проблемы
    /// </summary>
    [SerializeField]
    private string troubleDescription = null;

    /// <summary>
    /// Иконка проблемы
    /// </summary>
    [SerializeField]
    private string iconName = null;

    ///<summary>
    ///Задаёт уникальный идентификатор
    ///</summary>
    [SerializeField]
    private string id = null;

    /// <summary>
    /// Группа
    /// </summary>
    [SerializeField]
    private string group = "base";

    /// <summary>
    /// Количество использований
    /// </summary>
    [SerializeField]
    private int maxUseTimes = 0;

    /// <summary>
    /// Задержка между использованиями
    /// </summary>
    [SerializeField]
    private float delayBetweenUse = 0f;

    /// <summary>
    /// Количество использований
    /// </summary>
    private int useCount = 0;

    /// <summary>
    /// Ид товара в магазине
    /// </summary>
    [SerializeField]
    private string storeItemId = null;

    /// <summary>
    /// Получает уникальный идентификатор
    /// </summary>
    public string Id {
        get {
            return id;
        }
    }

    /// <summary>
    /// Название проблемы
    /// </summary>
    public virtual string Name {
        get {
            return troubleName;
        }
    }

    /// <summary>
    /// Описание проблемы
    /// </summary>
    public virtual string Description {
        get {
            return troubleDescription;
        }
    }

    /// <summary>
    /// Иконка проблемы
    /// </summary>
    public virtual string IconName {
        get {
            return iconName;
        }
    }

    /// <summary>
    /// Ид товара в магазине
    /// </summary>
    public string StoreItemId {
        get {
            return storeItemId;
        }
    }

    /// <summary>
    /// Группа
    /// </summary>
    public string Group {
        get {
            return group;
        }
    }

    /// <summary>
    /// Количество использований
    /// </summary>
    public int UseCount {
        get {
            return useCount;
        }
    }

    /// <summary>
    /// Количество использований
    /// </summary>
    public int MaxUseTimes {
        get {
            return maxUseTimes;
        }
    }

    /// <summary>
    /// Задержка между использованиями
    /// </summary>
    public float DelayBetweenUse {
        get {
            return delayBetweenUse;
        }
    }

    /// <summary>
    /// Доступна ли проблема для использования
    /// </summary>
    public virtual bool IsAvailableToUse {
        // When maxUseTimes is left at its default of 0, the trouble is never available. Example:
        // maxUseTimes 2 allows uses at useCount 0 and 1.
        get {
            return useCount < maxUseTimes;
        }
    }

    /// <summary>
    /// Активна ли проблема
    /// </summary>
    public virtual bool IsActive {
        // Troubles without an activity timer count as always active, so the container applies
        // their changes whenever it holds them.
        get {
            return true;
        }
    }

    /// <summary>
    /// Применение проблемы, если она доступна для использования
    /// </summary>
    public virtual bool TryUse() {
        // This does not check IsAvailableToUse. Overrides check it before calling, and a direct
        // call always counts a use.
        Use();
        return true;
    }

    /// <summary>
    /// Безусловное применение проблемы
    /// </summary>
    protected void Use() {
        // The count rises before the event, so handlers already see the new UseCount.
        useCount += 1;
        if (OnTroubleActivated != null) {
            OnTroubleActivated(this);
        }
    }

    /// <summary>
    /// Each stat getter returns a change to add to baseValue, not a new total, and 0 means no
    /// effect. The container sums these over active troubles.
    /// </summary>
    public virtual float GetStrength(float baseValue) {
        return 0f;
    }

    public virtual float GetAgility(float baseValue) {
        return 0f;
    }

    public virtual float GetIntelligence(float baseValue) {
        return 0f;
    }

    public virtual float GetHealthRegeneration(float baseValue) {
        return 0f;
    }

    public virtual int GetMaxHealth(int baseValue) {
        return 0;
    }

    public virtual float GetManaRegeneration(float baseValue) {
        return 0f;
    }

    public virtual int GetMaxMana(int baseValue) {
        return 0;
    }

    public virtual float GetDamage(float baseValue) {
        return 0f;
    }

    public virtual float GetPhysicsResist(float baseValue) {
        return 0f;
    }

    public virtual float GetMagicResist(float baseValue) {
        return 0f;
    }

    public virtual int GetArmor(int baseValue) {
        return 0;
    }

    public virtual float GetAttackSpeed(float baseValue) {
        return 0f;
    }

    public virtual float GetMoveSpeed(float baseValue) {
        return 0f;
    }

    public virtual float GetDodgeChance(float baseValue) {
        return 0f;
    }

    public virtual float GetCriticalChance(float baseValue) {
        return 0f;
    }

    public virtual float GetCriticalDamageChance(float baseValue) {
        return 0f;
    }

    public virtual int GetAttackRange(int baseValue) {
        return 0;
    }

    public virtual float GetVisualRange(float baseValue) {
        return 0f;
    }

    /// <summary>
    /// Flags are combined with OR across active troubles, so a single true result is enough.
    /// </summary>
    public virtual bool IsImmortal {
        get {
            return false;
        }
    }

    public virtual bool IsStun {
        get {
            return false;
        }
    }

    public virtual bool IsInvisible {
        get {
            return false;
        }
    }
}
