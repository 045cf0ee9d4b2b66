/*
 * Holds the hero definitions configured in the inspector and the static current selection, which
 * outlives this component. Selecting by type, by the player's last choice or by stage number all
 * go through the SelectedHero setter. The setter releases the previous model, stores the choice as
 * the player's last hero, rebuilds a leveled CharacterClass instance under this object and raises
 * OnSelectHero. A static table of ally copies built in Awake serves the same definitions from a
 * separate model folder. The selection is refreshed whenever PlayersManager reports a changed or
 * rewritten current player.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Менеджер класса выбранного героя
/// </summary>
public class SelectHeroManager : SingletonMonoBehaviour<SelectHeroManager>
{
    /// <summary>
    /// Информация о классе Героя
    /// </summary>
    [System.Serializable]
    public class HeroInfoContainer
    {
        /// <summary>
        /// Excluded from serialization, so it is not saved with the inspector data.
        /// </summary>
        [System.NonSerialized]
        public bool isRemoved = false;

        [SerializeField]
        private CharacterClass heroParameters = null;
        [SerializeField]
        private string abilitiesKey = null;

        /// <summary>
        /// Cache for the loaded model. It is private without SerializeField, so Unity does not save
        /// it and it starts null.
        /// </summary>
        private GameObject modelTemplate = null;

        public string HeroName { get { return heroName; } }
        [SerializeField]
        private string heroName = string.Empty;

        public string Description { get { return description; } }
        [SerializeField]
        private string description = string.Empty;

        public HeroType HeroType { get { return heroType; } }
        [SerializeField]
        private HeroType heroType = HeroType.None;

        public CharacterClassEnum CharacterClass
        {
            get
            {
                // Requires heroParameters to be assigned.
                return heroParameters.ClassType;
            }
        }

        public DamageTypeEnum DamageType
        {
            get
            {
                // Falls back to None when no parameters are assigned.
                return heroParameters == null ? DamageTypeEnum.None : heroParameters.DamageType;
            }
        }

        public CharacterClass HeroParameters { get { return heroParameters; } }

        public string AbilitiesKey { get { return abilitiesKey; } }

        public string ModelTemplateName { get { return modelTemplateName; } }
        [SerializeField]
        private string modelTemplateName = string.Empty;

        /// <summary>
        /// Resources folder prefixed to the model name; ally copies switch it to HeroAllyModels/.
        /// </summary>
        private string path = "HeroModels/";
        public GameObject LoadHero()
        {
            // Loads once and caches the result. An empty name yields null, which is not cached, so
            // every later call tries again. Example: name Lion loads Resources/HeroModels/Lion.
            return modelTemplate ?? 
                (modelTemplate = !modelTemplateName.IsNullOrEmpty() ?
                Resources.Load<GameObject>(path + modelTemplateName) : null);
        }

        /// <summary>
        /// Each read goes through LoadHero, so the first read can trigger a Resources load.
        /// </summary>
        public GameObject ModelTemplate { get { return LoadHero(); } }

        public void Release()
        {
            // Only drops the cached reference; the next ModelTemplate read loads it again.
            modelTemplate = null;
        }

        public HeroInfoContainer GetAllyHeroContainer()
        {
            // Shallow copy that shares the same CharacterClass reference. It loads its model from
            // the ally folder and starts with no cached model and isRemoved false.
            return new HeroInfoContainer()
            {
                heroName = heroName,
                description = description,
                heroType = heroType,
                heroParameters = heroParameters,
                modelTemplateName = modelTemplateName,
                abilitiesKey = abilitiesKey,
                path = "HeroAllyModels/"
            };
        }
    }

    /// <summary>
    /// Событие изменения выбран из параметров класса героя
    /// </summary>
    public static event System.Action<HeroInfoContainer> OnSelectHero;

    /// <summary>
    /// Список всех доступных классов героев
    /// </summary>
    [SerializeField]
    private List<HeroInfoContainer> heroes = new List<HeroInfoContainer>();

    /// <summary>
    /// Метод узнавания класса героя по его типу
    /// </summary>
    public static CharacterClassEnum GetClassByType(HeroType type)
    {
        // Maps two hero types to each class; None and any other value fall back to Warrior.
        switch (type)
        {
            case HeroType.Lion:
            case HeroType.Bear:
                return CharacterClassEnum.Warrior;
            case HeroType.Hawk:
            case HeroType.Crow:
                return CharacterClassEnum.Range;
            case HeroType.Fox:
            case HeroType.Snake:
                return CharacterClassEnum.Rogue;
            case HeroType.Salamander:
            case HeroType.Spider:
                return CharacterClassEnum.Mage;
            default:
                return CharacterClassEnum.Warrior;
        }
    }

    /// <summary>
    /// Выбранный из списка герой
    /// </summary>
    private static HeroInfoContainer selectedHero = null;

    /// <summary>
    /// Выбора геройской роли из списка доступных ролей
    /// </summary>
    public static HeroInfoContainer SelectedHero
    {
        get
        {
            return selectedHero;
        }
        protected set
        {
            // Releases the old model cache before switching.
            if (selectedHero != null)
            {
                selectedHero.Release();
            }

            selectedHero = value;
            // The value must be non-null: its type is written as the player's last selection,
            // which SelectedHeroType and UpdateSelectedHero read back.
            SingletonMonoBehaviour<PlayersManager>.Instance.LastSelectHero = selectedHero.HeroType;

            // Rebuilding the parameters needs a live manager, but the event below fires either
            // way.
            if (SingletonMonoBehaviour<SelectHeroManager>.DoesInstanceExist())
            {
                SingletonMonoBehaviour<SelectHeroManager>.Instance.SelectedHeroChanged(selectedHero);
            }

            if (OnSelectHero != null)
            {
                OnSelectHero(selectedHero);
            }
        }
    }

    public static HeroType SelectedHeroType
    {
        // Reads the stored choice from PlayersManager rather than the static field; the setter
        // keeps the two in step.
        get { return SingletonMonoBehaviour<PlayersManager>.Instance.LastSelectHero; }
    }

    public static CharacterClassEnum SelectedCharacterClassType
    {
        get
        {
            // Warrior when nothing is selected.
            return SelectedHero != null ? SelectedHero.CharacterClass : CharacterClassEnum.Warrior;
        }
    }

    /// <summary>
    /// Static, so the table survives this component; Awake refreshes the entry of every configured
    /// hero.
    /// </summary>
    static Dictionary<HeroType, HeroInfoContainer> allyHeroe = new Dictionary<HeroType, HeroInfoContainer>();
    public static HeroInfoContainer AllyHeroe(HeroType heroType)
    {
        // Returns null for a type with no entry.
        return allyHeroe.ContainsKey(heroType) ? allyHeroe[heroType] : null;
    }
    public void AddAllyHero(HeroType heroType)
    {
        // Fills only missing types, storing the container found by GetHeroInfoByType rather than
        // an ally copy. Entries made in Awake are kept.
        if (!allyHeroe.ContainsKey(heroType))
        {
            allyHeroe[heroType] = GetHeroInfoByType(heroType);
        }
    }

    /// <summary>
    /// Список всех доступных классов геров
    /// </summary>
    public HeroInfoContainer[] Heroes
    {
        get
        {
            // Returns a new array on each read, so changing it does not change the configured
            // list.
            return heroes.ToArray();
        }
    }

    /// <summary>
    /// Выбранные классовые параметры героя
    /// </summary>
    public CharacterClass SelectedHeroParameters
    {
        get
        {
            // Built lazily from the current selection when no instance exists yet.
            if (selectedHeroParameters == null)
            {
                SelectedHeroChanged(SelectedHero);
            }

            return selectedHeroParameters;
        }
    }
    private CharacterClass selectedHeroParameters = null;

    /// <summary>
    /// Выбор героя из списка доступных ролей
    /// </summary>
    /// <param name="heroType">Тип героя</param>
    public void SelectHero(HeroType heroType)
    {
        SelectedHero = GetHeroInfoByType(heroType);
    }
    public void UpdateSelectedHero()
    {
        SelectedHero = GetHeroInfoByType(SingletonMonoBehaviour<PlayersManager>.Instance.LastSelectHero);
    }
    public void UpdateSelectedHero(StageInfo stage)
    {
        SetHeroByStage(stage.Stage);
    }
    private void SetHeroByStage(int stage)
    {
        // Stages 1 to 4 force a fixed hero; any other stage restores the player's last choice.
        switch (stage)
        {
            case 1:
                SelectedHero = GetHeroInfoByType(HeroType.Lion);
                break;

            case 2:
                SelectedHero = GetHeroInfoByType(HeroType.Fox);
                break;

            case 3:
                SelectedHero = GetHeroInfoByType(HeroType.Hawk);
                break;

            case 4:
                SelectedHero = GetHeroInfoByType(HeroType.Salamander);
                break;

            default:                
                SelectedHero = GetHeroInfoByType(SingletonMonoBehaviour<PlayersManager>.Instance.LastSelectHero);
                break;
        }
    }

    private HeroInfoContainer GetHeroInfoByType(HeroType heroType)
    {
        // Linear search over a fresh copy of the list. The first container of the type wins, and
        // null is returned if none matches.
        foreach (HeroInfoContainer container in Heroes)
        {
            if (container.HeroType == heroType)
            {
                return container;
            }
        }

        return null;
    }

    protected void SelectedHeroChanged(HeroInfoContainer hero)
    {
        // Only one parameters instance lives at a time, so the old one's GameObject is destroyed
        // first.
        if (selectedHeroParameters != null)
        {
            Destroy(selectedHeroParameters.gameObject);
        }

        // Instantiates a copy of the definition's CharacterClass prefab, so setting Level below
        // does not touch the shared asset.
        selectedHeroParameters = ((GameObject)GameObject.Instantiate(hero.HeroParameters.gameObject,
            Vector3.zero, Quaternion.identity)).GetComponent<CharacterClass>();

        selectedHeroParameters.Parent = transform;
        selectedHeroParameters.LocalPosition = Vector3.zero;
        // Level comes from the player's saved level for that hero type.
        selectedHeroParameters.Level = SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroLevel(hero.HeroType);
    }

    protected override void Awake()
    {
        // The selection is restored from the player's last hero before base.Awake runs.
        UpdateSelectedHero();

        base.Awake();

        // Builds an ally copy for each configured hero, overwriting entries left by earlier
        // instances since the table is static.
        foreach (HeroInfoContainer container in heroes)
        {
            if (allyHeroe.ContainsKey(container.HeroType))
            {
                allyHeroe[container.HeroType] = container.GetAllyHeroContainer();
            }
            else
            {
                allyHeroe.Add(container.HeroType, container.GetAllyHeroContainer());
            }
        }

        // Remove-then-add keeps a single subscription to each event.
        PlayersManager.OnCurrentPlayerChanged -= UpdateSelectedHero;
        PlayersManager.OnCurrentPlayerChanged += UpdateSelectedHero;
        PlayersManager.OnCurrentPlayerRewriteOnClient -= UpdateSelectedHero;
        PlayersManager.OnCurrentPlayerRewriteOnClient += UpdateSelectedHero;
    }

    protected override void OnDestroy()
    {
        // Clears the static event so its subscribers do not outlive this manager.
        OnSelectHero = null;
        PlayersManager.OnCurrentPlayerChanged -= UpdateSelectedHero;
        PlayersManager.OnCurrentPlayerRewriteOnClient -= UpdateSelectedHero;

        base.OnDestroy();
    }
}
