/*
 * Defines the shared base for hero abilities that have a single upgrade level plus a tree of
 * AbilityParameters nodes with levels of their own. Level-up is gated by LevelCondition entries,
 * any one of which suffices. The level state round-trips through a LevelData string that Init
 * parses back. The effective Parameters, and the mana cost read from them, are rebuilt on every
 * read from the fixed baseValue plus each levelled node. Stat hooks return zero by default, and
 * lifecycle events for activation, selection, animation, level change and destruction are raised
 * for listeners.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// IsDone and Name cast parentInfo to ILevel and IInfo, so the assigned component has to implement
/// both.
/// </summary>
[System.Serializable]
public struct LevelCondition
{
	[SerializeField]
	MonoBehaviour parentInfo;

	[SerializeField]
	int needLevel;

	public LevelCondition(ILevel parentInfo)
	{
		this.parentInfo = (parentInfo as MonoBehaviour);
		// A condition built in code requires level 1.
		this.needLevel = 1;
	}

	public bool IsDone
	{
		get
		{
			return ((ILevel)parentInfo).Level >= needLevel;
		}
	}

	public int NeedLevel
	{
		get
		{
			return needLevel;
		}
	}

	public string Name
	{
		get
		{
			return ((IInfo)parentInfo).Name;
		}
	}
}

public abstract class AbilityBase : CachedMonoBehaviour, IAbility, IInfo, ILevel
{
	[SerializeField]
	string id;

	[SerializeField]
	string nodeId;

	[SerializeField]
	int priority;

	[SerializeField]
	string abilityName;

	[SerializeField]
	string abilityDescription;

	[SerializeField]
	string abilityIconName;

	[SerializeField]
	LevelCondition[] conditions;

	[SerializeField]
	float lockTime = 2f;

	[SerializeField]
	AbilityParameters[] parameters;

	[SerializeField]
	Parameters baseValue;

	/// <summary>
	/// Reused buffer for the Parameters getter, allocated on first read.
	/// </summary>
	Parameters cachedValue;

	public event System.Action<AbilityBase> OnAbilityActivated;
	public event System.Action<AbilityBase> OnAbilityDeactivated;

	public event System.Action<AbilityBase> OnAbilityAnimationStarted;

	public event System.Action<AbilityBase> OnAbilitySelected;
	public event System.Action<AbilityBase> OnAbilityDeselected;

	public event System.Action<AbilityBase> OnAbilityLevelChanged;

	public event System.Action<IAbility> OnDestroyInstance;

	/// <summary>
	/// The ability's own single level: false is level 0, true is level 1.
	/// </summary>
	protected bool upgraded;

	public abstract AttackTypeEnum Type { get; }

	protected Hero owner;
	public Hero Owner
	{
		get
		{
			return owner;
		}
	}

	/// <summary>
	/// True with no conditions; otherwise the results are OR-ed, so one met condition is enough.
	/// </summary>
	public bool IsAvailableToLevelUp
	{
		get
		{
			if (conditions == null || conditions.Length == 0)
				return true;

			bool condition = false;
			foreach (var levelCond in conditions)
			{
				condition |= levelCond.IsDone;
			}

			return condition;
		}
	}

	/// <summary>
	/// Builds one localized requirement line per condition, joined by a space, a localized "or" and
	/// a newline. Returns empty when there are no conditions.
	/// </summary>
	public string AvailableDescription
	{
		get
		{
			StringBuilder sb = new StringBuilder();

			if (conditions == null || conditions.Length == 0)
				return string.Empty;

			sb.Append(string.Format ("Abilities_Heroes_Required_Level".Localized(), conditions [0].Name, conditions [0].NeedLevel));

			for (int i = 1; i < conditions.Length; i++)
			{
				sb.Append(" ");
				sb.Append("Abilities_Heroes_or".Localized());
				sb.Append('\n');
				sb.Append(string.Format ("Abilities_Heroes_Required_Level".Localized(), conditions [i].Name, conditions [i].NeedLevel));
			}

			return sb.ToString();
		}
	}

	protected AbilityState state;
	public virtual AbilityState State
	{
		get
		{
			return state;
		}
	}

	public int InstanceId
	{
		get
		{
			return GetInstanceID();
		}
	}

	public string Id
	{
		get
		{
			return id;
		}
	}

	public string NodeId
	{
		get
		{
			return nodeId;
		}
	}

	public int Priority
	{
		get
		{
			return priority;
		}
	}

	/// <summary>
	/// Written as the upgraded flag ("True" or "False"), then each node's LevelData, all separated
	/// by ';'. Init parses this format back. Returns empty when there are no parameter nodes.
	/// </summary>
	public string LevelData
	{
		get
		{
			if (parameters == null)
				return string.Empty;

			StringBuilder sb = new StringBuilder(upgraded.ToString());

			foreach (var param in parameters)
			{
				sb.Append(';');
				sb.Append(param.LevelData);
			}

			return sb.ToString();
		}
	}

	public int Level
	{
		get
		{
			return (upgraded ? 1 : 0);
		}
	}

	public int MaxLevel
	{
		get
		{
			return 1;
		}
	}

	/// <summary>
	/// Own level (0 or 1) plus every node's LevelSum.
	/// </summary>
	public int LevelSum
	{
		get
		{
			int sum = Level;

			if (parameters != null)
			{
				foreach (var param in parameters)
				{
					sum += param.LevelSum;
				}
			}

			return sum;
		}
	}

	public virtual float LockTime
	{
		get
		{
			return lockTime;
		}
	}

	public virtual string Name
	{
		get
		{
			return abilityName.Localized();
		}
	}

	public virtual string Description
	{
		get
		{
			// Shows the requirement text instead of the description while level-up is blocked.
			return IsAvailableToLevelUp ? abilityDescription.Localized() : AvailableDescription;
		}
	}

	public string ShortInfo
	{
		get
		{
			return baseValue.Info;
		}
	}

	public virtual string IconName
	{
		get
		{
			return abilityIconName;
		}
	}
	
	public ILevel GetNodeLevelData(string nodeId)
	{
		return GetNode(nodeId) as ILevel;
	}

	public IInfo GetNodeInfoData(string nodeId)
	{
		return GetNode(nodeId) as IInfo;
	}

	/// <summary>
	/// Progress of the first node holding the parameter, as Level/MaxLevel. For example, level 2 of
	/// 4 gives 0.5. Returns -1 when no node holds the parameter.
	/// </summary>
	public virtual float GetParameterProgress(ParameterEnum targetParameter)
	{
		foreach (var param in parameters)
		{
			if (param.IsContainsKey(targetParameter))
			{
				return  (float)param.Level / (float)param.MaxLevel;
			}
		}

		return -1;
	}

	/// <summary>
	/// Checks this ability's own nodeId first, then searches each node's subtree in order,
	/// returning the first match or null.
	/// </summary>
	MonoBehaviour GetNode(string nodeId)
	{
		if (this.nodeId.Equals(nodeId))
			return this;

		if (parameters != null)
		{
			foreach (var node in parameters)
			{
				AbilityParameters paramNode = node.GetNode(nodeId);

				if (paramNode != null)
					return paramNode;
			}
		}

		return null;
	}

	#region IAbility
	/// <summary>
	/// All stat hooks return zero, so an ability adds nothing to a stat unless a subclass overrides
	/// that hook.
	/// </summary>
	public virtual float GetStrength(float baseStrength)
	{
		return 0F;
	}

	public virtual float GetAgility(float baseAgility)
	{
		return 0F;
	}

	public virtual float GetIntelligence(float baseIntelligence)
	{
		return 0F;
	}

	public virtual float GetHealthRegeneration(float baseHealthRegeneration)
	{
		return 0F;
	}

	public virtual int GetMaxHealth(int baseMaxHealth)
	{
		return 0;
	}

	public virtual float GetManaRegeneration(float baseManaRegeneration)
	{
		return 0F;
	}

	public virtual int GetMaxMana(int baseMaxMana)
	{
		return 0;
	}

	public virtual float GetDamage(float baseDamage)
	{
		return 0F;
	}

	public virtual float GetPhysicsResist(float basePhysicsResist)
	{
		return 0F;
	}

	public virtual float GetMagicResist(float baseMagicResist)
	{
		return 0F;
	}

	public virtual int GetArmor(int baseArmor)
	{
		return 0;
	}

	public virtual int GetAttackRange(int baseAttackRange)
	{
		return 0;
	}

	public virtual float GetVisualRange(float baseVisualRange)
	{
		return 0F;
	}

	public virtual float GetAttackSpeed(float baseAttackSpeed)
	{
		return 0F;
	}

	public virtual float GetMoveSpeed(float baseMoveSpeed)
	{
		return 0F;
	}

	public virtual float GetDodgeChance(float baseDodgeChance)
	{
		return 0F;
	}

	public virtual float GetCriticalChance(float baseCriticalChance)
	{
		return 0F;
	}

	public virtual float GetCriticalDamageChance(float baseCriticalDamageChance)
	{
		return 0F;
	}

	public virtual bool IsImmortal
	{
		get
		{
			return false;
		}
	}

	public virtual bool IsInvisible
	{
		get
		{
			return false;
		}
	}

	public virtual bool IsActive
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// Requires the upgrade, an owner, enough mana and not being active. Because the base IsActive
	/// is always true, this stays false unless a subclass overrides IsActive.
	/// </summary>
	public virtual bool CanActive
	{
		get
		{
			return upgraded && owner != null && !IsActive && EnoughMana;
		}
	}

	public int ManaCost
	{
		get
		{
			return Parameters.ManaCost;
		}
	}

	/// <summary>
	/// False without an owner; otherwise compares the current Parameters mana cost with the owner's
	/// mana.
	/// </summary>
	public bool EnoughMana
	{
		get
		{
			return (owner != null && ManaCost <= owner.Mana);
		}
	}

	public virtual void Attack(Damage attackInfo)
	{

	}

	public virtual void Hit(DamageInfo hitInfo)
	{
		
	}

	/// <summary>
	/// Does not check CanActive. With an owner it charges ManaCost, raises activation and returns
	/// true; without one it returns false and does nothing.
	/// </summary>
	public virtual bool Run()
	{
		if (owner != null)
		{
			//Инициализация состояния.
			owner.DebitMana(ManaCost);

			AbilityActivated();

			return true;
		}

		return false;
	}

	protected void StartAnimation(AttackTypeEnum type)
	{
		// The Default type plays no animation and raises no event.
		if (owner != null && type != AttackTypeEnum.Default)
		{
			owner.Animator.Attack(type);

			if (OnAbilityAnimationStarted != null)
				OnAbilityAnimationStarted(this);
		}
	}

	public virtual void Stop()
	{
		if (OnAbilityDeactivated != null)
			OnAbilityDeactivated(this);
	}

	public virtual void Reset()
	{

	}
    #endregion

	/// <summary>
	/// Upgrades only once and only when a condition allows it; a repeated call raises nothing.
	/// </summary>
	public virtual void LevelUp()
	{
		if (IsAvailableToLevelUp && !upgraded)
		{
			upgraded = true;
			LevelChanged();
		}
	}

	/// <summary>
	/// Always clears the upgrade and raises the level-changed event, even when already at level 0.
	/// </summary>
	public virtual void LevelDowngrade()
	{
		upgraded = false;
		LevelChanged();
	}

	void LevelChanged()
	{
		if (OnAbilityLevelChanged != null)
			OnAbilityLevelChanged(this);
	}

	/// <summary>
	/// Every read clears and refills the one cachedValue object, so a reference kept from an
	/// earlier read changes on the next read.
	/// </summary>
	protected Parameters Parameters
	{
		get
		{
			//Важно!
			//Неизменяемые параметры умения сохранены в baseValue.
			//baseValue не обнуляется, не подтягиваеться значениями способа, так как эти параметры постоянны.
			//А изменяемые параметры (пул) - поочередно добавляются из параметров способов (если они есть).

			if (cachedValue == null)
				cachedValue = new Parameters();
			else
				cachedValue.Clear();

			// Example: when not upgraded and one node is at level 2, the result holds only that
			// node's parameters, without baseValue.
			if (upgraded)
			{
				//Прежде всего добавляем базовые параметры умения.
				//Если у умения есть какие либо параметры - то соответственно они добавляться поверх.
				if (baseValue != null)
					cachedValue.CopyFrom(baseValue);
			}

			if (parameters != null)
			{
				foreach (var param in parameters)
				{
					if (param.Level > 0)
						param.GetParameters(cachedValue);
				}
			}

			//Содержит актуальную информацию о параметрах текущего умения.
			return cachedValue;
		}
	}

	/// <summary>
	/// Run reaches this after charging mana; it records the use in daily statistics before
	/// notifying listeners.
	/// </summary>
	protected void AbilityActivated()
	{
		//Статистика.
		DailyStatisticsManager.Instance.HeroUseAbility();

		if (OnAbilityActivated != null)
			OnAbilityActivated(this);
	}

	protected void AbilitySelected()
	{
		if (OnAbilitySelected != null)
			OnAbilitySelected(this);
	}

	protected void AbilityDeselected()
	{
		if (OnAbilityDeselected != null)
			OnAbilityDeselected(this);
	}

	/// <summary>
	/// levelData is applied only when there are parameter nodes. For example, "True;a|2" sets
	/// upgraded and passes ("a", 2) to InitLevel on every node. A null or empty string leaves the
	/// levels as they are.
	/// </summary>
	public virtual void Init(Hero owner, string levelData)
	{
		this.owner = owner;

		if (parameters != null)
		{
			if (!levelData.IsNullOrEmpty())
			{
				string[] split = levelData.Split(';');
				upgraded = System.Convert.ToBoolean(split[0]);

				for (int i = 1; i < split.Length; i++)
				{
					string[] splitParam = split[i].Split('|');
					foreach (var param in parameters)
					{
						// Each segment needs a '|' followed by an integer; otherwise the index
						// access or Convert.ToInt32 throws.
						param.InitLevel(splitParam[0], System.Convert.ToInt32(splitParam[1]));
					}
				}
			}
			
			//Инициализация может быть сделана лишь 1 раз.
			//Ниже будет применяться только ивент.
			foreach (var param in parameters)
			{
				// Any node's level change is re-raised as OnAbilityLevelChanged for the whole
				// ability.
				param.Init((p) =>
				{
					LevelChanged();
				});
			}
		}
	}

	/// <summary>
	/// Clears owner at once; Unity destroys the object later, and OnDestroy then raises
	/// OnDestroyInstance.
	/// </summary>
	public virtual void Destroy()
	{
		//То самое - что удаляет каждый способ из контейнера.
		owner = null;
		Destroy(gameObject);
	}

	public virtual void UpdateState()
	{

	}

	/// <summary>
	/// Runs however the game object is destroyed, so a subscribed container drops the ability in
	/// that case too.
	/// </summary>
	void OnDestroy()
	{
		if (OnDestroyInstance != null)
			OnDestroyInstance(this);
	}
}
