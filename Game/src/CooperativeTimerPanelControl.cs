/*
 * Waiting screen for cooperative matchmaking. Show subscribes to the RequestManager run and
 * not-found events, sends a search with the selected hero's level, experience and wins, and resets
 * the timer. While the panel is visible, Update counts whole seconds into the localized label and,
 * every intervalBetwenLights, spawns a random number of light effects that remove themselves.
 * CreateGame, CancelFind and TimeOut each unsubscribe both events before moving on.
 */
using UnityEngine;
using System.Collections.Generic;

public class CooperativeTimerPanelControl : PanelControl {

	[SerializeField]
	private GameObject lightTemplates;

	[SerializeField]
	private UIButton cancelBtn;

	[SerializeField]
	private string searchingInfoKey;
	[SerializeField]
	private UILabel searchingInfoLbl;

	[SerializeField]
	private float intervalBetwenLights = 0.5f;
	[SerializeField]
	private Vector2 scale = new Vector2(0.5f, 1.2f);
	[SerializeField]
	private Vector2 duration = new Vector2(0.75f, 1.25f);

	[SerializeField]
	private int amountLightPerIteration = 4;

	private List<LightEffectOnTimerBackground> lights = new List<LightEffectOnTimerBackground>();

	private float currentTime;
	private float elapsedTime;
	private int elapsedSeconds;

	#region implemented abstract members of PanelControl

	protected override void Init()
	{
		base.Init();

		cancelBtn.onClick.Add(new EventDelegate(CancelFind));

		// The fixed values 15 and 25 are shown only until Show resets the label through
		// UpdateTimer(0).
		searchingInfoLbl.text = string.Format(
			searchingInfoKey.Localized(),
			15,
			25);
	}

	public override void Show()
	{
		// Every Show adds these handlers again, so each Show needs one of CreateGame, CancelFind
		// or TimeOut to remove them.
		RequestManager.OnRunCooperativeGame+= CreateGame;
		RequestManager.OnDoesntFindCooperativeGame += TimeOut;

		SingletonMonoBehaviour<RequestManager>.Instance.FindCooperativeGame(
			PlayersManager.UserName,
			SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType),
			SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroExperience(SelectHeroManager.SelectedHeroType),
			SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroExperienceToNextHeroLevel(SelectHeroManager.SelectedHeroType),
			SelectHeroManager.SelectedHeroType,
			SingletonMonoBehaviour<PlayersManager>.Instance.MultiplayerModeGamesWinned);
		elapsedTime = currentTime = 0f;
		UpdateTimer(elapsedSeconds = 0);

		base.Show();
	}

	#endregion

	private void CreateGame()
	{
		RequestManager.OnRunCooperativeGame -= CreateGame;
		RequestManager.OnDoesntFindCooperativeGame -= TimeOut;

		SingletonMonoBehaviour<MenuManager>.Instance.StartCooperativeGame();
	}

	private void CancelFind()
	{
		RequestManager.OnRunCooperativeGame -= CreateGame;
		RequestManager.OnDoesntFindCooperativeGame -= TimeOut;

		SingletonMonoBehaviour<RequestManager>.Instance.CancelFindCooperativeGame();

		AudioManager.PlayGUIsound(GuiSounds.ClickWhoosh);
		SingletonMonoBehaviour<MenuManager>.Instance.OnShowPrevious();
	}

	private void TimeOut()
	{
		RequestManager.OnRunCooperativeGame -= CreateGame;
		RequestManager.OnDoesntFindCooperativeGame -= TimeOut;

		SingletonMonoBehaviour<MenuManager>.Instance.OnShowPrevious();
	}

	private void UpdateTimer(int seconds)
	{
		searchingInfoLbl.text = string.Format(
			searchingInfoKey.Localized(),
			seconds,
			25);
	}

	private void Update()
	{
		if(IsVisible)
		{
			elapsedTime += Time.deltaTime;
			// The label refreshes only when a whole second passes; for example, elapsedTime going
			// from 1.9 to 2.3 moves elapsedSeconds from 1 to 2.
			if(elapsedSeconds < (int)elapsedTime)
			{
				elapsedSeconds = (int)elapsedTime;
				UpdateTimer(elapsedSeconds);
			}

			currentTime += Time.deltaTime;
			if(currentTime >= intervalBetwenLights)
			{
				// The modulo keeps the overshoot, so with an interval of 0.5 a currentTime of 0.62
				// starts the next round at 0.12.
				currentTime %= intervalBetwenLights;
				// The int overload excludes the upper bound, so the default of 4 gives 0 to 3
				// lights per round.
				int amountLight = Random.Range(0, amountLightPerIteration);
				for (int i = 0; i < amountLight; i++)
				{
					GenerateLight();
				}
			}
		}
	}

	private void GenerateLight()
	{
		// Each light is a fresh copy of the template placed under this panel at its z, with a
		// random duration, scale and start delay taken from the serialized ranges.
		LightEffectOnTimerBackground light = ((GameObject)Object.Instantiate(lightTemplates)).GetComponent<LightEffectOnTimerBackground>();
		light.Parent			= CachedTransform;
		light.LocalPosition		= GetRandomPositionOnScreen(LocalPosition.z);
		light.StartEffect(Random.Range(duration.x, duration.y), Random.Range(scale.x, scale.y), Random.Range(0f, intervalBetwenLights));
		// When the effect finishes, the light is dropped from lights and destroyed, so the list
		// holds only live effects.
		light.OnFinishedEffect +=  DestroyLight;
		light.gameObject.SetActive(true);
		lights.Add(light);
	}

	private void DestroyLight(LightEffectOnTimerBackground lightEffect)
	{
		lights.Remove(lightEffect);
		GameObject.Destroy(lightEffect.gameObject);
	}

	private void Clear()
	{
		for(int i = lights.Count-1; i >= 0; i--)
		{
			GameObject.Destroy(lights[i].gameObject);
		}

		lights.Clear();
	}

	private Vector3 GetRandomPositionOnScreen(float z = 0f)
	{
		// X and y fall within half the screen size times ScreenCoef on each side of the panel
		// origin.
		return new Vector3(
			Random.Range(-UIManager.HalfScreen.x*UIManager.ScreenCoef, UIManager.HalfScreen.x*UIManager.ScreenCoef),
			Random.Range(-UIManager.HalfScreen.y*UIManager.ScreenCoef, UIManager.HalfScreen.y*UIManager.ScreenCoef),
			z);
	}
}
