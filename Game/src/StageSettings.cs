/*
 * Describes one adventure stage: its id, episode and stage numbers, waves pack, scene, texts, star
 * quest, per-star gold and experience, and unlock condition. Init fills it from a parsed CSV row
 * with the same id, converting text into numbers and enums and attaching the unlock condition as a
 * component on a given GameObject. Stars counts the stored star flags from PlayersManager on each
 * read.
 */
using System;
using ReadWriteCsv;
using UnityDebugging;
using UnityEngine;

[Serializable]
public class StageSettings
{
	/// <summary>
	/// Runtime-only display flags that are excluded from serialization.
	/// </summary>
	[NonSerialized]
	public bool isShow;
	[NonSerialized]
	public bool isRemove;
	[NonSerialized]
	public bool isShowReward;
	[NonSerialized]
	public bool isShowInfo;

	[SerializeField]
	private string id;
	[SerializeField]
	private	StageType type;
	[SerializeField]
	private	string stageTitle;
	[SerializeField]
	private	string title;
	[SerializeField]
	private	string info;
	[SerializeField]
	private string iconName;
    [SerializeField]
	private	string wavesPackName;
	[SerializeField]
	private	Scenes level;
	[SerializeField]
	private	int episode;
	[SerializeField]
	private	int stage;
	[SerializeField]
	private string starQuestId;

	#region Gold reward
	[SerializeField]
	private	int firstStarGold;
	[SerializeField]
	private	int firstStarExperience;
	[SerializeField]
	private	int secondStarGold;
	[SerializeField]
	private	int secondStarExperience;
	[SerializeField]
	private	int thirdStarGold;
	[SerializeField]
	private	int thirdStarExperience;
	[SerializeField]
	private	int defaultExperience;
	[SerializeField]
	private	int goldPerEnemy = 1;
	#endregion

	[SerializeField]
	private	ConditionUnlockStage conditionUnlock;
	[SerializeField]
	private	ConditionType conditionType;

	public StageSettings() 
	{
		this.type = StageType.Normal;
		this.episode = 1;
		this.stage = 1;
        this.id = string.Empty;
    }
    
	/// <summary>
	/// All other fields keep their defaults, with goldPerEnemy at 1, until Init is called with a
	/// row carrying this same id.
	/// </summary>
	public StageSettings(string id) 
	{
        this.id = id;
		this.type = StageType.Normal;
		this.episode = 1;
		this.stage = 1;
	}
	
	public string Id { get { return this.id; } }
	public StageType Type { get { return this.type; } }
	/// <summary>
	/// Localized on read, while Title and Info return raw keys that callers such as
	/// AdventureModeManager localize themselves.
	/// </summary>
	public string StageTitle { get { return this.stageTitle.Localized(); } }
    public string Title { get { return this.title; } }
	public string Info { get { return this.info; } }
	public string IconName { get { return this.iconName; } }
    public string WavesPackName { get { return this.wavesPackName; } }
    public Scenes Level { get { return this.level; } }
	public int Episode { get { return this.episode; } }
	public int Stage { get { return this.stage; } }
	public string StarQuestId { get { return this.starQuestId; } }

	#region Gold
	public int FirstStarGold { get { return this.firstStarGold; } }
	public int SecondStarGold { get { return this.secondStarGold; } }
	public int ThirdStarGold { get { return this.thirdStarGold; } }
	public int GoldPerEnemy { get { return this.goldPerEnemy; } }
	/// <summary>
	/// Takes a 1-based star number, and anything outside 1 to 3 gives 0. AdventureModeManager
	/// passes its array index plus one.
	/// </summary>
	public int StarGold( int starNumber )
	{
		switch (starNumber) 
		{
		case 1:
			return this.firstStarGold;
        case 2:
            return this.secondStarGold;
        case 3:
            return this.thirdStarGold;
		}
		return 0;
	}
	#endregion

	#region Experience
	public int FirstStarExperience { get { return this.firstStarExperience; } }
	public int SecondStarExperience { get { return this.secondStarExperience; } }
	public int ThirdStarExperience { get { return this.thirdStarExperience; } }
	public int DefaultExperience { get { return this.defaultExperience; } }
	/// <summary>
	/// Same 1-based mapping as StarGold, returning 0 outside 1 to 3.
	/// </summary>
	public int StarExperience( int starNumber)
	{
		switch (starNumber) 
		{
		case 1:
			return this.firstStarExperience;
		case 2:
			return this.secondStarExperience;
		case 3:
			return this.thirdStarExperience;
		}
		return 0;
	}
	#endregion

	public ConditionUnlockStage ConditionUnlock { get { return this.conditionUnlock; } }
	public ConditionType ConditionType { get { return this.conditionType; } }

	public int Stars
	{
		get 
		{
            // Counts the true flags in the array PlayersManager stores for this id; for example
            // [true,false,true] gives 2.
            bool[] stars = SingletonMonoBehaviour<PlayersManager>.Instance.GetAdventureStars(this.Id);
			int amount = 0;
            foreach (bool star in stars)
            {
                amount += star ? 1 : 0;
            }
			return amount;
		}
	}

	public void Init(StageSettingsContainer container, GameObject source)
	{
		// Does nothing unless the row's id equals this id. Numeric columns go through
		// Convert.ToInt32, which throws on non-numeric text. An unknown type or condition name is
		// logged and leaves the previous value.
		if (this.id.Equals(container.id))
		{
			this.episode = Convert.ToInt32(container.episode);
			this.stage = Convert.ToInt32(container.stage);
			switch (container.type) 
			{
			case "Normal":
				this.type = StageType.Normal;
				break;
            case "Bonus":
                this.type = StageType.Bonus;
                break;
            default:
                Debugging.DebugLogError("AdventureModeManager:StageSettings", "Init( stageSettingsContainer, source )", "Unsupport stage settings type -", container.type);
                break;
			}

			this.wavesPackName = container.wavesPackName;
            this.level = LevelLoader.GetSceneByName( container.level );
            #region Condition unlock stage
            switch (container.condition)
            {
                case "Episodes":
                    this.conditionType = ConditionType.Episodes;
                    // Destroying the old condition component before adding a new one keeps
                    // repeated Init calls from piling up components for this stage on source.
                    GameObject.Destroy(this.conditionUnlock);
                    this.conditionUnlock = source.AddComponent<EpisodesConditionUnlockStage>();
                    // The four condition columns are passed in order, and each condition type
                    // interprets them its own way.
                    this.conditionUnlock.Init(this, new string[] { 
                        container.conditionValue1, 
                        container.conditionValue2, 
                        container.conditionValue3, 
                        container.conditionValue4  
                    });
                    break;

                case "Stages":
                    this.conditionType = ConditionType.Stages;
                    GameObject.Destroy(this.conditionUnlock);
                    this.conditionUnlock = source.AddComponent<StagesConditionUnlockStage>();
                    this.conditionUnlock.Init(this, new string[] { 
                        container.conditionValue1, 
                        container.conditionValue2, 
                        container.conditionValue3, 
                        container.conditionValue4  
                    });
                    break;
                default:
                    Debugging.DebugLogError("AdventureModeManager:StageSettings", "Init( stageSettingsContainer, source )", "Unsupport condition unlock type -", container.condition);
                    break;
            }
            #endregion

            #region Gold
            // Each star award cell is "gold-experience", so "50-10" gives 50 gold and 10
            // experience; a cell without a dash throws on index 1.
            this.firstStarGold = Convert.ToInt32(container.firstStarAward.Split('-')[0]);
			this.firstStarExperience = Convert.ToInt32(container.firstStarAward.Split('-')[1]);
			this.secondStarGold = Convert.ToInt32(container.secondStarAward.Split('-')[0]);
			this.secondStarExperience = Convert.ToInt32(container.secondStarAward.Split('-')[1]);
			this.thirdStarGold = Convert.ToInt32(container.thirdStarAward.Split('-')[0]);
			this.thirdStarExperience = Convert.ToInt32(container.thirdStarAward.Split('-')[1]);
			// The default award's first part is gold per enemy, not a flat amount, and its second
			// part is the fallback experience used when no new star is earned.
			this.goldPerEnemy = Convert.ToInt32(container.defaultAward.Split('-')[0]);
			this.defaultExperience = Convert.ToInt32(container.defaultAward.Split('-')[1]);
			#endregion

			this.starQuestId = container.questID;
			this.title = container.title;
			this.info = container.info;
			this.iconName = container.iconName;
			// An empty stageTitle column keeps the serialized title.
			if( !string.IsNullOrEmpty(container.stageTitle) )
				this.stageTitle = container.stageTitle;
		}
	}
}
