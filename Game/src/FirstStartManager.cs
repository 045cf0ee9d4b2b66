/*
 * Detects the first launch through the PlayerPrefs key "isRunBefore" and destroys itself on later
 * launches. When the tutorial is pending, it loads the saved levels of the selected hero's
 * abilities and, if the Lion hero has unspent levels, raises RoundKick and saves every ability for
 * Lion.
 */
using UnityEngine;

public class FirstStartManager : SingletonMonoBehaviour<FirstStartManager> {

	public static bool isFirstRun = true;
	
	#region implemented abstract members of SingletonMonoBehaviour

	protected override void Awake ()
	{
		base.Awake();
		isFirstRun = PlayerPrefs.GetInt("isRunBefore", 0) == 0;
		if(!isFirstRun) 
			Object.Destroy(gameObject);
		// The flag is written on every launch, so only the first launch reads 0.
		PlayerPrefs.SetInt("isRunBefore", 1);
	}

	#endregion

	void Start()
	{
		if(TutorialManager.NeedPlayTutorial)
		{
			var abilities = SingletonMonoBehaviour<AbilitiesManager>.Instance.GetTemplatesAbilities(SelectHeroManager.SelectedHero.AbilitiesKey);
			foreach (var ability in abilities)
			{
				ability.Init(null, SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroAbility(SelectHeroManager.SelectedHeroType, ability.Id));
			}
			
			int count = SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroLevel(HeroType.Lion);
			foreach (var asb in abilities)
			{
				// Leaves the unspent levels; for example, level 3 with ability levels summing to 2
				// leaves 1, which triggers the level-up below.
				count -= asb.LevelSum;
			}
			
			if(count > 0)
			{
				foreach (var ability in abilities)
				{
					if(ability.Id.Equals("RoundKick"))
						ability.LevelUp();
					SingletonMonoBehaviour<PlayersManager>.Instance.SetHeroAbility(HeroType.Lion, ability.Id, ability.LevelData);
				}
			}
		}
	}
}
