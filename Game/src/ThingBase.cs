/*
 * Defines the shared base for hero items: stat data, lifecycle events and loading from a CSV
 * table. Init fills the item's parameter list from one table row, and AddConditionalParameter
 * appends bonuses that count only when a given item ID appears in a list the caller passes in.
 * Each stat getter finds this item's parameter of one type, adds the matching conditional bonuses,
 * and returns the item's contribution to that stat rather than the final stat. Added, Run, Stop
 * and Destroy keep lastOwner current and raise the matching event, and ParamatersInfo turns the
 * non-zero parameters into coloured, localized lines of text for the player.
 */
using System.Text;
using System.Collections.Generic;
using ReadWriteCsv;
using UnityEngine;

public abstract class ThingBase : MonoBehaviour, IInfo
{
	/// <summary>
	/// Localization keys for stat labels; ParamatersInfo passes the matching key through
	/// Localized() for each line it writes.
	/// </summary>
	public static string LOCALIZATION_KEY_STRENGTH 			= "things_parameters_Strength";
	public static string LOCALIZATION_KEY_AGILITY 			= "things_parameters_Agility";
	public static string LOCALIZATION_KEY_INTELLIGENCE 		= "things_parameters_Intelligence";
	public static string LOCALIZATION_KEY_DAMAGE 			= "things_parameters_Damage";
	public static string LOCALIZATION_KEY_HEALTH 			= "things_parameters_Health";
	public static string LOCALIZATION_KEY_MANA 				= "things_parameters_Mana";
	public static string LOCALIZATION_KEY_CRITICAL_DAMAGE 	= "things_parameters_CriticalDamage";
	public static string LOCALIZATION_KEY_CRITICAL_CHANCE 	= "things_parameters_CriticalChance";
	public static string LOCALIZATION_KEY_DODGE_CHANCE 		= "things_parameters_DodgeChance";
	public static string LOCALIZATION_KEY_ADDITIONAL_DAMAGE	= "things_parameters_AdditionalDamage";
	public static string LOCALIZATION_KEY_ATTACK_SPEED 		= "things_parameters_AttackSpeed";
	public static string LOCALIZATION_KEY_HEALTH_REGENERATION	= "things_parameters_HealthRegeneration";
	public static string LOCALIZATION_KEY_MANA_REGENERATION	= "things_parameters_ManaRegeneration";
	public static string LOCALIZATION_KEY_MAGIC_RESIST 		= "things_parameters_MagicResist";
	public static string LOCALIZATION_KEY_PHYSICAL_RESIST		= "things_parameters_PhysicalResist";
	public static string LOCALIZATION_KEY_ARMOR				= "things_parameters_Armor";
	public static string LOCALIZATION_KEY_SPEED				= "things_parameters_Speed";
	public static string LOCALIZATION_KEY_ATTACK_RANGE		= "things_parameters_AttackRange";

	/// <summary>
	/// The member order is part of the table format: Init maps value column i to (i - 10) / 2 and
	/// AddConditionalParameter maps column i to i - 3. For example, column 14 gives 2, which is
	/// Intelligence. Inserting or reordering members shifts every column mapping.
	/// </summary>
	public enum ParameterType
	{
		Strength,
		Agility,
		Intelligence,
		HealthRegeneration,
		MaxHealth,
		ManaRegeneration,
		MaxMana,
		Damage,
		PhysicsResist,
		MagicResist,
		AttackSpeed,
		MoveSpeed,
		DodgeChance,
		CriticalChance,
		CriticalDamageChance,
		AttackRange,
		AdditionalDamage
	}

	/// <summary>
	/// Addition makes a parameter return its own value; Multiply makes it return the base value
	/// scaled by it.
	/// </summary>
	public enum CalculateType
	{
		Addition,
		Multiply
	}

	/// <summary>
	/// One stat modifier of an item: which stat it changes, how it is applied, and its amount. Init
	/// builds these from CSV columns.
	/// </summary>
	[System.Serializable]
	public class ThingParameter
	{
		[SerializeField]
		ParameterType parameterType;
		[SerializeField]
		CalculateType calculateType;
		public float value;

		public ParameterType ParameterType { get { return parameterType; } }

		/// <summary>
		/// calculateType is not assigned here, so it keeps its default, the first member, Addition.
		/// </summary>
		public ThingParameter(ParameterType parameterType)
		{
			this.parameterType = parameterType;
			value = 0;
		}

		public ThingParameter(ParameterType parameterType, float value)
		{
			this.parameterType = parameterType;
			this.value = value;
			calculateType = CalculateType.Addition;
		}

		public ThingParameter(ParameterType parameterType, float value, CalculateType calculateType)
		{
			this.parameterType = parameterType;
			this.value = value;
			this.calculateType = calculateType;
		}

		/// <summary>
		/// The extra value is added before the calculation type is applied, so under Multiply the
		/// conditional bonus is scaled by the base as well. With value 0.1, extra 0.05 and base
		/// 200, Multiply gives 200 * 0.15 = 30. With value 5 and extra 2, Addition gives 7 whatever
		/// the base is.
		/// </summary>
		public float UpdatedValue(float baseValue, float additionalValue = 0)
		{
			float value = this.value + additionalValue;
			switch(calculateType) {
				case CalculateType.Addition:
					return value;
				case CalculateType.Multiply:
					return baseValue * value;
			}
			// Reached only for a calculateType outside the two members, for example an
			// out-of-range integer cast from the table; the result is then 0.
			return 0f;
		}
	}

	// Вещи, которые тоже дают бонус если есть нужный предмет
	[System.Serializable]
	public class ConditionalParameter
	{
		[SerializeField] float value;
		[SerializeField] ParameterType parameterType;

		/// <summary>
		/// Compared against the thingsIDs list passed to the stat getters; the bonus counts only
		/// when the list contains this ID.
		/// </summary>
		[SerializeField] string requredThingID;

		public ParameterType ParameterType { get { return parameterType; } }
		public string RequredThingID { get { return requredThingID; } }
		public float Value { get { return value; } }

		public ConditionalParameter(ParameterType parameterType, float value, string thingID)
		{
			this.parameterType = parameterType;
			this.value = value;
			this.requredThingID = thingID;
		}
	}

	/// <summary>
	/// Raised by Added, Run, Stop and Destroy respectively, each passing this item.
	/// </summary>
	public event System.Action<ThingBase> OnThingAdded;
	public event System.Action<ThingBase> OnThingActivated;
	public event System.Action<ThingBase> OnThingDeactivated;
	public event System.Action<ThingBase> OnDestroyInstance;

	[SerializeField] protected string thingName;
	[EnumFlags] [SerializeField] protected InventoryType thingType;
	[SerializeField] protected string iconName;
	[SerializeField] protected bool availableForUse;
	[SerializeField] protected string thingId;
	[SerializeField] protected ThingClassType thingClass;
	[SerializeField] protected string description;
	[SerializeField] protected string shortInfo;
	[SerializeField] protected int minHeroLevel;
	/// <summary>
	/// Flat bonus read from column 9 by Init. GetAdditionalDamage returns it directly, not through
	/// the parameters list.
	/// </summary>
	[SerializeField] protected float additionDamage;	
	[SerializeField] protected float rank;
	[EnumFlags] [SerializeField] protected CharacterClassEnum validHeroes;
	[SerializeField] protected HeroType requiredHeroType;

	/// <summary>
	/// Filled by Init, one entry per non-empty value column. Lookups take the first entry of a
	/// type, so any later entries of the same type are not used.
	/// </summary>
	[SerializeField] [HideInInspector] protected List<ThingParameter> parameters = new List<ThingParameter>();
	[SerializeField] [HideInInspector] protected List<ConditionalParameter> conditionalParameters = new List<ConditionalParameter>();

	/// <summary>
	/// Set by Added, Run and SetOwner, and cleared to null by Stop and Destroy.
	/// </summary>
	protected Hero lastOwner;

	#region Properties

	public List<ThingParameter> ThingParameters { get { return parameters; } }

	/// <summary>
	/// Unity's per-object instance ID, which differs from Id, the table identifier.
	/// </summary>
	public int InstanceId { get { return this.GetInstanceID(); } }

	public bool AvailableForUse { get { return availableForUse; } }

	public virtual string Id { get { return thingId; } }

	/// <summary>
	/// The stored fields are localization keys, passed through Localized() on every read.
	/// </summary>
	public virtual string Name { get { return thingName.Localized(); } }

	public virtual string Description { get { return description.Localized(); } }

	public virtual string ShortInfo { get { return shortInfo.Localized(); } }

	public virtual string IconName { get { return iconName; } }

	public virtual int MinHeroLevel { get { return minHeroLevel; } }

	public float Rank { get { return rank; } }

	public CharacterClassEnum ValidHeroes { get { return validHeroes; } }

	public HeroType RequiredHero { get { return requiredHeroType; } }

	#endregion

	#region Parameters

	/// <summary>
	/// Flat bonus plus every conditional AdditionalDamage entry whose required ID is in thingsIDs.
	/// For example, 10 flat plus a matched 5 gives 15.
	/// </summary>
	public virtual float GetAdditionalDamage(List<string> thingsIDs)
	{
		float result = additionDamage;
		result += GetConditionalParameterValue(ParameterType.AdditionalDamage, thingsIDs);

		return result;
	}

	/// <summary>
	/// The pattern shared by the getters below: this item's parameter of the type, with conditional
	/// bonuses folded in. With no such parameter the result is only the conditional sum, for
	/// example 0 rather than baseValue.
	/// </summary>
	public virtual float GetStrength(float baseValue, List<string> thingsIDs)
	{
		return GetParameterValue(ParameterType.Strength, baseValue, GetConditionalParameterValue(ParameterType.Strength, thingsIDs));
	}

	public virtual float GetAgility(float baseValue, List<string> thingsIDs)
	{
		return GetParameterValue(ParameterType.Agility, baseValue, GetConditionalParameterValue(ParameterType.Agility, thingsIDs));
	}

	public virtual float GetIntelligence(float baseValue, List<string> thingsIDs)
	{
		return GetParameterValue(ParameterType.Intelligence, baseValue, GetConditionalParameterValue(ParameterType.Intelligence, thingsIDs));
	}
	
	public virtual float GetHealthRegeneration(float baseValue, List<string> thingsIDs)
	{
		return GetParameterValue(ParameterType.HealthRegeneration, baseValue, GetConditionalParameterValue(ParameterType.HealthRegeneration, thingsIDs));
	}

	/// <summary>
	/// The float result is truncated toward zero by the cast, so 12.7 becomes 12.
	/// </summary>
	public virtual int GetMaxHealth(int baseValue, List<string> thingsIDs)
	{
		return (int)GetParameterValue(ParameterType.MaxHealth, baseValue, GetConditionalParameterValue(ParameterType.MaxHealth, thingsIDs));
	}

	public virtual float GetManaRegeneration(float baseValue, List<string> thingsIDs)
	{
		return GetParameterValue(ParameterType.ManaRegeneration, baseValue, GetConditionalParameterValue(ParameterType.ManaRegeneration, thingsIDs));
	}

	public virtual int GetMaxMana(int baseValue, List<string> thingsIDs)
	{
		return (int)GetParameterValue(ParameterType.MaxMana, baseValue, GetConditionalParameterValue(ParameterType.MaxMana, thingsIDs));
	}

	public virtual float GetDamage(float baseValue, List<string> thingsIDs)
	{
		return GetParameterValue(ParameterType.Damage, baseValue, GetConditionalParameterValue(ParameterType.Damage, thingsIDs));
	}

	public virtual float GetPhysicsResist(float baseValue, List<string> thingsIDs)
	{
		return GetParameterValue(ParameterType.PhysicsResist, baseValue, GetConditionalParameterValue(ParameterType.PhysicsResist, thingsIDs));
	}

	public virtual float GetMagicResist(float baseValue, List<string> thingsIDs)
	{
		return GetParameterValue(ParameterType.MagicResist, baseValue, GetConditionalParameterValue(ParameterType.MagicResist, thingsIDs));
	}

	public virtual float GetAttackSpeed(float baseValue, List<string> thingsIDs)
	{
		return GetParameterValue(ParameterType.AttackSpeed, baseValue, GetConditionalParameterValue(ParameterType.AttackSpeed, thingsIDs));
	}

	public virtual float GetMoveSpeed(float baseValue, List<string> thingsIDs)
	{
		return GetParameterValue(ParameterType.MoveSpeed, baseValue, GetConditionalParameterValue(ParameterType.MoveSpeed, thingsIDs));
	}

	public virtual float GetDodgeChance(float baseValue, List<string> thingsIDs)
	{
		return GetParameterValue(ParameterType.DodgeChance, baseValue, GetConditionalParameterValue(ParameterType.DodgeChance, thingsIDs));
	}

	public virtual float GetCriticalChance(float baseValue, List<string> thingsIDs)
	{
		return GetParameterValue(ParameterType.CriticalChance, baseValue, GetConditionalParameterValue(ParameterType.CriticalChance, thingsIDs));
	}

	public virtual float GetCriticalDamageChance(float baseValue, List<string> thingsIDs)
	{
		return GetParameterValue(ParameterType.CriticalDamageChance, baseValue, GetConditionalParameterValue(ParameterType.CriticalDamageChance, thingsIDs));
	}

	public virtual int GetAttackRange(int baseValue, List<string> thingsIDs)
	{
		return (int)GetParameterValue(ParameterType.AttackRange, baseValue, GetConditionalParameterValue(ParameterType.AttackRange, thingsIDs));
	}

	/// <summary>
	/// The base class ignores both arguments and contributes 0; only an override can add to it.
	/// </summary>
	public virtual float GetVisualRange(float baseValue, List<string> thingsIDs)
	{
		return 0;
	}

	/// <summary>
	/// Default for the base class; an override can report true.
	/// </summary>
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

	#endregion

	public virtual InventoryType Type
	{
		get
		{
			return thingType;
		}
	}

	public virtual ThingClassType ThingClass
	{
		get
		{
			return thingClass;
		}
	}

	public Color BacklightColor
	{
		get
		{
			// Falls back to Color.clear when no ThingsManager instance exists, so the property can
			// be read without a manager.
			return ThingsManager.DoesInstanceExist() ? ThingsManager.Instance.GetColorByThingClass(ThingClass) : Color.clear;
		}
	}

	#region Ativate, Deactivate, Attack

	/// <summary>
	/// Records the owner and notifies subscribers that the item was given to a hero.
	/// </summary>
	public virtual void Added(Hero owner)
	{
		lastOwner = owner;
		if (OnThingAdded != null)
			OnThingAdded(this);
	}

	public virtual void Attack(Damage damage)
	{
	}

	/// <summary>
	/// Records the owner and notifies subscribers that the item was used or activated.
	/// </summary>
	public virtual void Run(Hero owner)
	{
		lastOwner = owner;
		if (OnThingActivated != null)
			OnThingActivated(this);
	}

	/// <summary>
	/// Clears the owner before notifying, so handlers see no owner.
	/// </summary>
	public virtual void Stop()
	{
		lastOwner = null;

		if (OnThingDeactivated != null)
			OnThingDeactivated(this);
	}

	/// <summary>
	/// Subscribers are notified before the game object is passed to Unity's Destroy. Unity removes
	/// the object at the end of the frame.
	/// </summary>
	public virtual void Destroy()
	{
		lastOwner = null;
		if (OnDestroyInstance != null)
			OnDestroyInstance(this);

		Destroy(gameObject);
	}

	#endregion

	/// <summary>
	/// Returns the first parameter of the type, or null if the item has none.
	/// </summary>
	protected ThingParameter GetParameter(ParameterType type)
	{
		return parameters.Find(p => p.ParameterType == type);
	}

	/// <summary>
	/// The conditional sum passed in as additionalValue is returned unchanged when the item has no
	/// parameter of that type.
	/// </summary>
	protected float GetParameterValue(ParameterType type, float baseValue, float additionalValue)
	{
		var param = parameters.Find(p => p.ParameterType == type);
		return param != null ? param.UpdatedValue(baseValue, additionalValue) : additionalValue;
	}

	/// <summary>
	/// Every matching entry adds to the total, so entries for different required IDs stack. For
	/// example, Strength +3 needing "a" and +2 needing "b", with only "a" in the list, gives 3.
	/// thingsIDs is read only when entries of the type exist.
	/// </summary>
	protected float GetConditionalParameterValue(ParameterType type, List<string> thingsIDs)
	{
		//если хоть одна вещь подходит - получаем бонус
		var equipParameters = conditionalParameters.FindAll(p => p.ParameterType == type);
		float additionalSum = 0f;

		foreach (var parameter in equipParameters)
		{
			additionalSum += thingsIDs.Contains(parameter.RequredThingID) ? parameter.Value : 0;
		}
		return additionalSum;
	}

	/// <summary>
	/// Zero would give '-', but ParamatersInfo skips zero values before calling this.
	/// </summary>
	char Sign(float value)
	{
		return value > 0 ? '+' : '-';
	}

	// Информация о параметрах в строковом формате для отображения игроку
	protected string ParamatersInfo()
	{
		// Each non-zero parameter becomes one line: label, ": ", a colour code, a sign and a
		// magnitude, then the colour terminator.
		var sb = new StringBuilder();
		foreach(var param in parameters) {
			// Zero entries produce no line at all.
			if(param.value != 0) {
				switch(param.ParameterType) {
					// The three main attributes always use the main colour whatever their sign;
					// the other stats pick a positive or negative colour.
					case ParameterType.Strength:
						sb.Append(LOCALIZATION_KEY_STRENGTH.Localized());
						sb.Append(": ");
						sb.Append(Parameters.MAIN_PARAMATER_COLOR_HEX);
						sb.Append(Sign(param.value));
						sb.Append(Mathf.Abs(param.value));
						break;

					case ParameterType.Agility:
						sb.Append(LOCALIZATION_KEY_AGILITY.Localized());
						sb.Append(": ");
						sb.Append(Parameters.MAIN_PARAMATER_COLOR_HEX);
						sb.Append(Sign(param.value));
						sb.Append(Mathf.Abs(param.value));
						break;

					case ParameterType.Intelligence:
						sb.Append(LOCALIZATION_KEY_INTELLIGENCE.Localized());
						sb.Append(": ");
						sb.Append(Parameters.MAIN_PARAMATER_COLOR_HEX);
						sb.Append(Sign(param.value));
						sb.Append(Mathf.Abs(param.value));
						break;

					case ParameterType.HealthRegeneration:
						sb.Append(LOCALIZATION_KEY_HEALTH_REGENERATION.Localized());
						sb.Append(": ");
						// Regeneration and chance stats are stored as fractions and shown as
						// percentages: 0.15 shows as +15%.
						sb.Append(param.value > 0 ? Parameters.POSITIVE_PARAMETER_COLOR_HEX : Parameters.NEGATIVE_PARAMETER_COLOR_HEX);
						sb.Append(Sign(param.value));
						sb.Append(Mathf.Abs(param.value) * 100);
						sb.Append('%');
						break;

					case ParameterType.MaxHealth:
						sb.Append(LOCALIZATION_KEY_HEALTH.Localized());
						sb.Append(": ");
						sb.Append(param.value > 0 ? Parameters.POSITIVE_PARAMETER_COLOR_HEX : Parameters.NEGATIVE_PARAMETER_COLOR_HEX);
						sb.Append(Sign(param.value));
						sb.Append(Mathf.Abs(param.value));
						break;

					case ParameterType.ManaRegeneration:
						sb.Append(LOCALIZATION_KEY_MANA_REGENERATION.Localized());
						sb.Append(": ");
						sb.Append(param.value > 0 ? Parameters.POSITIVE_PARAMETER_COLOR_HEX : Parameters.NEGATIVE_PARAMETER_COLOR_HEX);
						sb.Append(Sign(param.value));
						sb.Append(Mathf.Abs(param.value) * 100);
						sb.Append('%');
						break;

					case ParameterType.MaxMana:
						sb.Append(LOCALIZATION_KEY_MANA.Localized());
						sb.Append(": ");
						sb.Append(param.value > 0 ? Parameters.POSITIVE_PARAMETER_COLOR_HEX : Parameters.NEGATIVE_PARAMETER_COLOR_HEX);
						sb.Append(Sign(param.value));
						sb.Append(Mathf.Abs(param.value));
						break;

					case ParameterType.Damage:
						sb.Append(LOCALIZATION_KEY_DAMAGE.Localized());
						sb.Append(": ");
						sb.Append(param.value > 0 ? Parameters.POSITIVE_PARAMETER_COLOR_HEX : Parameters.NEGATIVE_PARAMETER_COLOR_HEX);
						sb.Append(Sign(param.value));
						sb.Append(Mathf.Abs(param.value));
						break;

					case ParameterType.PhysicsResist:
						sb.Append(LOCALIZATION_KEY_PHYSICAL_RESIST.Localized());
						sb.Append(": ");
						sb.Append(param.value > 0 ? Parameters.POSITIVE_PARAMETER_COLOR_HEX : Parameters.NEGATIVE_PARAMETER_COLOR_HEX);
						sb.Append(Sign(param.value));
						sb.Append(Mathf.Abs(param.value));
						break;

					case ParameterType.MagicResist:
						sb.Append(LOCALIZATION_KEY_MAGIC_RESIST.Localized());
						sb.Append(": ");
						sb.Append(param.value > 0 ? Parameters.POSITIVE_PARAMETER_COLOR_HEX : Parameters.NEGATIVE_PARAMETER_COLOR_HEX);
						sb.Append(Sign(param.value));
						sb.Append(Mathf.Abs(param.value));
						break;

					case ParameterType.AttackSpeed:
						sb.Append(LOCALIZATION_KEY_ATTACK_SPEED.Localized());
						sb.Append(": ");
						sb.Append(param.value > 0 ? Parameters.POSITIVE_PARAMETER_COLOR_HEX : Parameters.NEGATIVE_PARAMETER_COLOR_HEX);
						sb.Append(Sign(param.value));
						// Attack speed is shown as the reciprocal rounded to one decimal: 0.4
						// shows as 2.5 and -0.5 as -2.
						sb.Append(System.Math.Abs(System.Math.Round(1/param.value, 1)));
						break;

					case ParameterType.MoveSpeed:
						sb.Append(LOCALIZATION_KEY_SPEED.Localized());
						sb.Append(": ");
						sb.Append(param.value > 0 ? Parameters.POSITIVE_PARAMETER_COLOR_HEX : Parameters.NEGATIVE_PARAMETER_COLOR_HEX);
						sb.Append(Sign(param.value));
						sb.Append(Mathf.Abs(param.value));
						break;

					case ParameterType.DodgeChance:
						sb.Append(LOCALIZATION_KEY_DODGE_CHANCE.Localized());
						sb.Append(": ");
						sb.Append(param.value > 0 ? Parameters.POSITIVE_PARAMETER_COLOR_HEX : Parameters.NEGATIVE_PARAMETER_COLOR_HEX);
						sb.Append(Sign(param.value));
						sb.Append(Mathf.Abs(param.value) * 100);
						sb.Append('%');
						break;

					case ParameterType.CriticalChance:
						sb.Append(LOCALIZATION_KEY_CRITICAL_CHANCE.Localized());
						sb.Append(": ");
						sb.Append(param.value > 0 ? Parameters.POSITIVE_PARAMETER_COLOR_HEX : Parameters.NEGATIVE_PARAMETER_COLOR_HEX);
						sb.Append(Sign(param.value));
						sb.Append(Mathf.Abs(param.value) * 100);
						sb.Append('%');
						break;

					case ParameterType.CriticalDamageChance:
						sb.Append(LOCALIZATION_KEY_CRITICAL_DAMAGE.Localized());
						sb.Append(": ");
						sb.Append(param.value > 0 ? Parameters.POSITIVE_PARAMETER_COLOR_HEX : Parameters.NEGATIVE_PARAMETER_COLOR_HEX);
						sb.Append(Sign(param.value));
						sb.Append(Mathf.Abs(param.value) * 100);
						sb.Append('%');
						break;

					case ParameterType.AttackRange:
						sb.Append(LOCALIZATION_KEY_ATTACK_RANGE.Localized());
						sb.Append(": ");
						sb.Append(param.value > 0 ? Parameters.POSITIVE_PARAMETER_COLOR_HEX : Parameters.NEGATIVE_PARAMETER_COLOR_HEX);
						sb.Append(Sign(param.value));
						sb.Append(Mathf.Abs(param.value));
						break;
				}
				// Closes the colour opened above and ends the line. A type with no case, such as
				// AdditionalDamage, gets a line with only this terminator.
				sb.Append("[-]");
				sb.Append('\n');
			}
		}
		// Drops the trailing newline; with no non-zero parameters the result is an empty string.
		if(sb.Length > 0)
			sb.Remove(sb.Length - 1, 1);

		return sb.ToString();
	}

	/// <summary>
	/// Sets the owner without raising any event, unlike Added and Run.
	/// </summary>
	public void SetOwner(Hero owner)
	{
		lastOwner = owner;
	}

	#region Init From Table

	/// <summary>
	/// Column layout: 1 availability (non-zero means available), 2 class, 3 to 6 hero restrictions,
	/// 7 rank, 8 minimum hero level, 9 flat additional damage, then from 10 onward pairs of value
	/// and calculation type.
	/// </summary>
	public virtual void Init(CsvRow row)
	{
		availableForUse = Helper.ConvertToInt(row[1]) != 0;
		thingClass = (ThingClassType)Helper.ConvertToInt(row[2]);
		InitValidHeroes(row);
		rank = Helper.ConvertToFloat(row[7]);
		minHeroLevel = Helper.ConvertToInt(row[8]);

		// Cleared first so that calling Init again replaces the parameters instead of appending to
		// them.
		parameters.Clear();
		additionDamage = Helper.ConvertToFloat(row[9]);
		// Each pair gives one parameter: columns 10/11 are Strength, 12/13 Agility, and so on in
		// the enum's order.
		for (int i = 10; i < row.Count; i += 2)
		{
			var valueString = row[i];
			// Empty value cells add nothing, leaving that stat to its conditional bonuses alone.
			if (!valueString.IsNullOrEmpty())
				parameters.Add(new ThingParameter((ParameterType)(((i - 10) / 2)), Helper.ConvertToFloat(valueString), (CalculateType)Helper.ConvertToInt(row[i+ 1])));
		}
	}
	
	/// <summary>
	/// Appends the bonuses of one table row without clearing earlier ones, so one call per row
	/// builds up the list, and loading the same row twice counts its bonuses twice.
	/// </summary>
	public virtual void AddConditionalParameter(CsvRow row)
	{
		var requiredID = row[1];
		// A row without a required item ID is ignored entirely.
		if (requiredID.IsNullOrEmpty())
			return;
		
		for (int i = 2; i < row.Count; i++)
		{
			var valueString = row[i];
			if (!valueString.IsNullOrEmpty())
			{
				// Column 2 is the flat additional damage bonus; later columns follow the enum
				// order, so column 5 gives 2, Intelligence.
				if (i == 2)
					conditionalParameters.Add(new ConditionalParameter(ParameterType.AdditionalDamage, Helper.ConvertToFloat(valueString), requiredID));
				else
					//-3 because 0 index 1 id 2 additional damage
					conditionalParameters.Add(new ConditionalParameter((ParameterType)(i - 3), Helper.ConvertToFloat(valueString), requiredID));
			}
		}
	}

	/// <summary>
	/// Column 3 either names one specific hero type (values above 1) or, as 0 or 1, acts like
	/// columns 4 to 6 as a yes/no flag for a class.
	/// </summary>
	protected virtual void InitValidHeroes(CsvRow row)
	{
		// Both fields are reset so a repeated Init does not keep earlier flags.
		validHeroes = 0;
		requiredHeroType = HeroType.None;

		var availableFor = Helper.ConvertToInt(row[3]);

		// A specific hero type is stored as the value minus 2, so 3 becomes HeroType 1, and the
		// class flags stay empty.
		if (availableFor > 1)
		{
			var specHero = Helper.ConvertToInt(row[3]) - 2;
			requiredHeroType = (HeroType)specHero;
			return;
		}
		
		// Only the value 1 can reach here as non-zero, and it allows the Mage class.
		if (availableFor != 0)
			validHeroes |= CharacterClassEnum.Mage;
		if (Helper.ConvertToInt(row[4]) != 0)
			validHeroes |= CharacterClassEnum.Range;
		if (Helper.ConvertToInt(row[5]) != 0)
			validHeroes |= CharacterClassEnum.Rogue;
		if (Helper.ConvertToInt(row[6]) != 0)
			validHeroes |= CharacterClassEnum.Warrior;
	}

	#endregion
}
