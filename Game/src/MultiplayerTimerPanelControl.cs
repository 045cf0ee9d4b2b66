/*
 * Shows the multiplayer search screen. On Show it fetches the multiplayer wave data, registers for
 * the server's match-found and not-found events and sends a search request with the selected
 * hero's stats. While visible, Update counts whole seconds into the label and spawns random light
 * effects over the background. A found match starts the game, while a cancel or a not-found reply
 * returns through MenuManager.OnShowPrevious; each of these exits unsubscribes both events.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerTimerPanelControl : PanelControl
{
	#region Fields
	/// <summary>
	/// currentTime drives light spawning and wraps every interval, while elapsedTime and
	/// elapsedSeconds drive the label.
	/// </summary>
	private float currentTime;
	private float elapsedTime;
	private int elapsedSeconds;
    private List<LightEffectOnTimerBackground> lights = new List<LightEffectOnTimerBackground>();
	[SerializeField]
	private GameObject lightTemplates;
	[SerializeField]
	private float intervalBetwenLights = 0.5f;
	[SerializeField]
	private Vector2 scale = new Vector2(0.5f, 1.2f);
	[SerializeField]
	private Vector2 duration = new Vector2(0.75f, 1.25f);
    [SerializeField]
    private int amountLightPerIteration = 4;
	[SerializeField]
	private UIButton cancelBtn;
	[SerializeField]
	private string searchingInfoKey;
	[SerializeField]
	private UILabel searchingInfoLbl;
	#endregion Fields
	#region Methods

	protected override void Init()
	{
		base.Init();
		cancelBtn.onClick.Add(new EventDelegate(CancelFind));
		searchingInfoLbl.text = string.Format(searchingInfoKey.Localized(), 15, 25);
	}

	public override void Show()
	{
	    string fullWaveName = "waves/Level_multiplayer";

        // The downloaded bytes are saved under the same path they were requested by.
        LoadFromWWWManager.LoadDataRequest(fullWaveName, delegate(byte[] data) 
        {
            PreloadCSVConfigsManager.SaveCsvFile(fullWaveName, data);
        });
        // Show subscribes again on every call, which is why CreateGame, CancelFind and TimeOut
        // each remove both handlers before leaving.
        RequestManager.OnRunMultiplayerGame += CreateGame;
        RequestManager.OnDoesntFindMultiplayerGame += TimeOut;
		RequestManager.Instance.FindMultiplayerGame(
		    PlayersManager.UserName,
            PlayersManager.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType),
            PlayersManager.Instance.GetHeroExperience(SelectHeroManager.SelectedHeroType), 
            PlayersManager.Instance.GetHeroExperienceToNextHeroLevel(SelectHeroManager.SelectedHeroType),
            SelectHeroManager.SelectedHeroType, 
            PlayersManager.Instance.MultiplayerModeGamesWinned);
		elapsedTime = currentTime = 0;
		UpdateTimer(elapsedSeconds = 0);
		base.Show();
	}

	private void CreateGame()
	{
		RequestManager.OnRunMultiplayerGame -= CreateGame;
		RequestManager.OnDoesntFindMultiplayerGame -= TimeOut;
		MenuManager.Instance.StartMultiplayerGame();
	}

	private void CancelFind()
	{
		RequestManager.OnRunMultiplayerGame -= CreateGame;
		RequestManager.OnDoesntFindMultiplayerGame -= TimeOut;
		RequestManager.Instance.CancelFindMultiplayerGame();
		AudioManager.PlayGUIsound(GuiSounds.ClickWhoosh);
		MenuManager.Instance.OnShowPrevious();
	}

	private void TimeOut()
	{
		RequestManager.OnRunMultiplayerGame -= CreateGame;
		RequestManager.OnDoesntFindMultiplayerGame -= TimeOut;
		MenuManager.Instance.OnShowPrevious();
	}

	private void UpdateTimer(int seconds)
	{
		searchingInfoLbl.text = string.Format(searchingInfoKey.Localized(), seconds, 25);
	}
	
	private void Update()
	{
		if(!IsVisible)
		{
			return;
		}

		elapsedTime += Time.deltaTime;
		
		// The label changes only when a whole second passes, so elapsedTime going from 2.98 to
		// 3.01 sets it to 3.
		if(elapsedSeconds < (int)elapsedTime)
		{
			elapsedSeconds = (int)elapsedTime;
			UpdateTimer(elapsedSeconds);
		}

		currentTime += Time.deltaTime;
		if(currentTime >= intervalBetwenLights)
		{
			// The remainder is kept so spawning does not drift: with a 0.5 s interval, 0.53
			// becomes 0.03.
			currentTime %= intervalBetwenLights;
            // Random.Range with ints excludes the upper bound, so with 4 per iteration each tick
            // spawns 0 to 3 lights. The count is drawn once, in the loop initializer.
            for(int i = Random.Range(0, amountLightPerIteration), iCount = 0; iCount < i; iCount++)
			{
				GenerateLight();
			}
		}
	}

	private void GenerateLight()
	{
		LightEffectOnTimerBackground light = ((GameObject)Instantiate(lightTemplates)).GetComponent<LightEffectOnTimerBackground>();
		light.Parent = CachedTransform; 
		light.LocalPosition = GetRandomPositionOnScreen(LocalPosition.z);
		// Each light gets a random duration and scale from the serialized ranges and a start delay
		// within one interval. It is removed and destroyed through DestroyLight when its effect
		// ends.
		light.StartEffect(Random.Range(duration.x, duration.y), Random.Range(scale.x, scale.y), Random.Range(0.0f, intervalBetwenLights));
		light.OnFinishedEffect += DestroyLight;
		light.gameObject.SetActive(true);
		lights.Add(light);
	}

	private void DestroyLight(LightEffectOnTimerBackground lightEffect)
	{
		lights.Remove(lightEffect);
		Destroy(lightEffect.gameObject);
	}

    private void Clear()
    {
        for (int i = lights.Count - 1; i >= 0; i--)
        {
            Destroy(lights[i].gameObject);
        }
        lights.Clear();
    }

	private Vector3 GetRandomPositionOnScreen(float z = 0.0f)
	{
		// Positions fall inside the half-screen extents scaled by ScreenCoef, at the panel's own
		// z.
		return new Vector3(Random.Range(-UIManager.HalfScreen.x * UIManager.ScreenCoef, UIManager.HalfScreen.x * UIManager.ScreenCoef),
			Random.Range(-UIManager.HalfScreen.y * UIManager.ScreenCoef, UIManager.HalfScreen.y * UIManager.ScreenCoef), z);
	}
	#endregion Methods
}
