/*
 * Holds one node of an ability upgrade tree set in the inspector: an id, a level up to maxLevel,
 * unlock conditions, child nodes and one Parameters entry per level. Lookups, level loading,
 * callback wiring and level totals recurse depth-first through nextParameters, so a call on the
 * root reaches the whole tree. GetParameters overlays each leveled node's values on one shared
 * Parameters object, parent before children. Level changes raise OnLevelChanged, which Init
 * subscribes on every node.
 */
using System;
using System.Text;
using UnityEngine;

public sealed class AbilityParameters : CachedMonoBehaviour, IInfo, ILevel
{
	public const string AVAILABLE_ONE_DESCRIPTION_LOCALIZE_KEY = "Abilities_Heroes_Required_Level";

	public const string AVAILABLE_OR_DESCRIPTION_LOCALIZE_KEY = "Abilities_Heroes_or";

	[SerializeField]
	private string nodeId;

	[SerializeField]
	private int maxLevel;

	[SerializeField]
	private string parameterName;

	[SerializeField]
	private string description;

	[SerializeField]
	private string iconName;

	[SerializeField]
	private LevelCondition[] conditions;

	[SerializeField]
	private AbilityParameters[] nextParameters;

	[SerializeField]
	private Parameters[] values;

	private int level;

	public event Action<AbilityParameters> OnLevelChanged;

	public event Action<AbilityParameters> OnDestroyInstance;

	/// <summary>
	/// Depth-first search that returns the first node, this one included, whose id matches, or null
	/// if none does.
	/// </summary>
	public AbilityParameters GetNode(string nodeId)
	{
		if (this.nodeId.Equals(nodeId))
		{
			return this;
		}
		if (nextParameters != null)
		{
			foreach (var param in nextParameters)
			{
				var param2 = param.GetNode(nodeId);
				if(param2 != null)
				{
					return param2;
				}
			}
		}
		return null;
	}

	public void GetParameters(Parameters baseValue)
	{
		if (values != null)
		{
			// values is indexed by level minus one, so level 1 reads values[0] and level 3 reads
			// values[2]. Children below level 1 are skipped, along with their whole subtrees.
			baseValue.SetValues(values[Level-1]);
		}
		if (nextParameters != null)
		{
			foreach (var param in nextParameters)
			{
				if (param.Level > 0)
				{
					param.GetParameters(baseValue); 
				}
			}
		}
	}



	public Parameters[] Values => values;

	public bool IsAvailableToLevelUp
	{
		get
		{
			if(conditions == null || conditions.Length == 0)
			{
				return true;
			}
			// Conditions are alternatives: a single met condition is enough to allow a level-up.
			var anyDone = false;
			foreach (var cond in conditions)
			{
				anyDone |= cond.IsDone;
			}
			return anyDone;
		}
	}

	public string AvailableDescription
	{
		get
		{
			var decsriptionBuilder = new StringBuilder();

			if (conditions == null || conditions.Length == 0)
			{
				return String.Empty;
			}

			// The first condition is formatted alone; each further one is preceded by a space, the
			// localized "or" word and a line break.
			decsriptionBuilder.Append(String.Format(AVAILABLE_ONE_DESCRIPTION_LOCALIZE_KEY.Localized(),
						conditions[0].Name, conditions[0].NeedLevel));

			for (int i = 1; i < conditions.Length; i++)
			{
				decsriptionBuilder.Append(" ");
				decsriptionBuilder.Append(AVAILABLE_OR_DESCRIPTION_LOCALIZE_KEY.Localized());
				decsriptionBuilder.Append('\n');


				decsriptionBuilder.Append(String.Format(AVAILABLE_ONE_DESCRIPTION_LOCALIZE_KEY.Localized(),
						conditions[i].Name, conditions[i].NeedLevel));
			}

			return decsriptionBuilder.ToString();
		}
	}

	public string NodeId {
		get {
			return nodeId;
		}
	}

	public string LevelData {
		get {
			// Id and level are joined by a pipe, so node "a" at level 2 gives "a|2".
			return nodeId + "|" + level;
		}
	}

	public int Level {
		get {
			return level;
		}
	}

	public int MaxLevel {
		get {
			return maxLevel;
		}
	}

	public int LevelSum {
		get {
			var sum = Level;
			if(nextParameters != null) {
				foreach (var param in nextParameters) {
					sum += param.LevelSum;
				}
			}
			return sum;
		}
	}

	public string Name {
		get {
			return parameterName.Localized();
		}
	}

	public string ParameterName {
		get {
			return parameterName;
		}
	}

	public string Description {
		get {
			return IsAvailableToLevelUp ? description.Localized() : AvailableDescription;
		}
	}

	public string ShortInfo {
		get {
			// The index is clamped into the array, so it reads the entry for the next level. Level
			// 0 shows values[0], level 1 shows values[1], and a level at or past the last index
			// shows the last entry.
			return values[Mathf.Max(0,Mathf.Min(values.Length - 1, Level))].Info;
		}
	}

	public string IconName {
		get {
			return iconName;
		}
	}

	public void LevelUp()
	{
		if (IsAvailableToLevelUp && 
			level < maxLevel)
		{
			level++;
			if(OnLevelChanged != null)
			{
				OnLevelChanged(this);
			}
		}
	}

	public void LevelDowngrade()
	{
		// The level never goes below 0, and the event fires even when the level was already 0.
		level = Mathf.Max(0, level - 1);
		if(OnLevelChanged != null)
		{
			OnLevelChanged(this);
		}
	}

	public void InitLevel(string nodeId, int level)
	{
		// Once the id matches, the search stops, so children of the matching node are not visited.
		if (this.nodeId.Equals(nodeId)) 
		{
			this.level = level;
		}
		else if (nextParameters != null)
		{
			foreach (var param in nextParameters)
			{
				param.InitLevel(nodeId, level);
			}
		}
	}

	public void Init(Action<AbilityParameters> levelChangedCallback)
	{
		// The same callback is added on every node, so calling Init twice subscribes it twice.
		OnLevelChanged += levelChangedCallback;
		if (nextParameters != null)
		{
			foreach (var param in nextParameters)
			{
				param.Init(levelChangedCallback);
			}
		}
	}

	public bool IsContainsKey(ParameterEnum key)
	{
		foreach (var item in values)
		{
			if (item.IsContains(key))
				return true;
		}
		return false;
	}

	public void Destroy()
	{
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		if (OnDestroyInstance != null)
		{
			OnDestroyInstance(this);
		}
	}
}
