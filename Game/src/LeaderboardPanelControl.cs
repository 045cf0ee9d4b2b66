/*
 * Runs the leaderboard panel that shows the player's profile, country, avatar, hero icon and a set
 * of tabs. Init wires the back button to raise OnHidePanel, subscribes to tab clicks, hero
 * selection and FacebookManager profile events, and starts the country and picture setup; Relese
 * removes every one of those handlers. Each one-shot handler unsubscribes itself when it runs.
 * Show with a leaderboard type selects that tab, refreshes the hero icon and reinitializes every
 * tab's list before the base show.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class LeaderboardPanelControl : PanelControl 
{
	public event Action OnHidePanel;

	[SerializeField]
	private UIEventListener backBtn;
	
	[SerializeField]
	private UITexture avatar;
	
	[SerializeField]
	private Material avatarMaterialTemplate;
	
	[SerializeField]
	private UILabel nameTitle;
	
	[SerializeField]
	private UILabel points;
	
	[SerializeField]
	private UISprite countryFlag;
	
	[SerializeField]
	private UILabel countryTitle;

	[SerializeField]
	private UILabel bittleTitle;
	
	[SerializeField]
	private string bittleTitleKey;
	
	[SerializeField]
	private UILabel victoryTitle;
	
	[SerializeField]
	private string victoryTitleKey;

	[SerializeField]
	private UISprite leagueIcon;
	
	[SerializeField]
	private UILabel leagueTitle;
	
	[SerializeField]
	private UILabel dayOfLeagueTitle;
	
	[SerializeField]
	private string dayOfLeagueKey;
	
	[SerializeField]
	private LeaderboardTabButton[] tabsButtons;
	
	[SerializeField]
	private UISprite heroAvatar;
	
	[SerializeField]
	private UIButton chooseHeroBtn;
	
	[SerializeField]
	private UIButton findGameBtn;

	protected override void Init()
	{
		backBtn.onClick = delegate(GameObject target) {
			AudioManager.PlayGUIsound(GuiSounds.ClickBackward);
			if(OnHidePanel != null)
			{
				OnHidePanel();
			}
		};
		chooseHeroBtn.onClick.Add(new EventDelegate(OpenChooseHero));

		LeaderboardTabButton.OnTabClicked += ShowTab;
		SelectHeroManager.OnSelectHero += UpdateHeroIcon;
		FacebookManager.OnProfileLoadSuccessful += UpdateUserInfo;
		
		InitMyLocationCountry ();
		InitMyPicture ();
	}

	private void InitMyLocationCountry()
	{
		// Without a known country the flag is hidden and the label cleared until the location
		// event arrives.
		if(FacebookManager.MyLocationCountry.IsNullOrEmpty ())
		{
			FacebookManager.OnMyLocationLoadSuccessful += UpdateUserLocationInfo;
			countryFlag.alpha = 0f;
			countryTitle.text = string.Empty;
		}
		else
		{
			string country = FacebookManager.MyLocationCountry;
			countryFlag.spriteName = Helper.GetCountryISOCode(country);
			countryTitle.text = country;
		}
	}

	private void InitMyPicture()
	{
		if(FacebookManager.IsMyPictureLoaded)
		{
			// The avatar works on its own copy of the template material, which UpdateAvatar
			// destroys and replaces when the picture is set.
			avatar.material = new Material (avatarMaterialTemplate);
			UpdateAvatar (FacebookManager.MyLoadedPicture);
		}
		else
		{
			FacebookManager.OnMyPictureLoadSuccessful += UpdateAvatar;
			FacebookManager.LoadMyPicture ();
			
			avatar.material = new Material (avatarMaterialTemplate);
		}
	}
	
	private void UpdateUserInfo(Dictionary<string, object> profile)
	{
		FacebookManager.OnProfileLoadSuccessful -= UpdateUserInfo;

		nameTitle.text = FacebookManager.MyUserFirstName + " " + FacebookManager.MyUserLastName;
		
		bittleTitle.text = string.Format (bittleTitleKey.Localized (), SingletonMonoBehaviour<PlayersManager>.Instance.CooperativeModeGamesPlayed);
		var gamesPlayed = SingletonMonoBehaviour<PlayersManager>.Instance.CooperativeModeGamesPlayed;
		// Win rate as a rounded percentage: 3 wins of 7 games gives 100*3/7+0.5 = 43.36, truncated
		// to 43; zero games shows 0 instead of dividing by zero.
		victoryTitle.text = string.Format (victoryTitleKey.Localized (), gamesPlayed > 0 ? (int) (100f * SingletonMonoBehaviour<PlayersManager>.Instance.CooperativeModeGamesWinned / gamesPlayed + 0.5f) : 0);

		points.text = "1000";

		// A known country is applied at once; otherwise a location load is requested only when
		// FacebookManager reports that location data can be fetched.
		if(!FacebookManager.MyLocationCountry.IsNullOrEmpty ())
		{
			UpdateUserLocationInfo(profile);
		}
		else if(FacebookManager.CanGetLocationData)
		{
			FacebookManager.LoadMyLocation();
		}
	}
	
	private void UpdateUserLocationInfo(Dictionary<string, object> profile)
	{
		FacebookManager.OnMyLocationLoadSuccessful -= UpdateUserLocationInfo;
		
		string country = FacebookManager.MyLocationCountry;
		countryFlag.spriteName = Helper.GetCountryISOCode(country);
		countryFlag.alpha = 1f;
		countryTitle.text = country;
	}
	
	private void UpdateAvatar(Texture picture)
	{
		FacebookManager.OnMyPictureLoadSuccessful -= UpdateAvatar;

		// The previous material copy is destroyed before the new one is made, so each picture
		// update leaves a single material on the avatar.
		Destroy (avatar.material);

		Material mat = new Material (avatarMaterialTemplate);
		mat.SetTexture ("_MainTex", picture);
		avatar.material = mat;
	}

	protected override void Start()
	{
		base.Start ();
		// A profile that loaded before this panel started raises no further event, so its info is
		// filled in directly here.
		if(FacebookManager.IsProfileLoaded)
		{
			UpdateUserInfo(FacebookManager.Profile);
		}
	}
	
	private void OpenChooseHero()
	{
		AudioManager.PlayGUIsound(GuiSounds.Click);
		SingletonMonoBehaviour<MenuManager>.Instance.OnShowChooseHero();
	}
	
	protected override void Relese()
	{
		LeaderboardTabButton.OnTabClicked -= ShowTab;
		SelectHeroManager.OnSelectHero -= UpdateHeroIcon;
		FacebookManager.OnProfileLoadSuccessful -= UpdateUserInfo;
		FacebookManager.OnMyLocationLoadSuccessful -= UpdateUserLocationInfo;
		FacebookManager.OnMyPictureLoadSuccessful -= UpdateAvatar;
	}
	
	private void UpdateCharacteristics()
	{
		
	}
	
	private void UpdateHeroInfo()
	{
		
	}
	
	private void ShowTab(LeaderboardType leaderboardType)
	{
		foreach(var tabButton in tabsButtons)
		{
			// Tabs whose type matches are selected and shown; all others are deselected and
			// hidden.
			if(tabButton.Type.Equals(leaderboardType))
			{
				tabButton.Show();
				continue;
			}
			tabButton.Hide();
		}
	}
		
	public override void Show()
	{
	}
	
	public void Show(LeaderboardType leaderboardType)
	{
		ShowTab(leaderboardType);
		UpdateHeroIcon(SelectHeroManager.SelectedHero);

		foreach(var tabButton in tabsButtons)
		{
			tabButton.Tab.Init();
		}
		

		UpdateCharacteristics ();
		UpdateHeroInfo();

		base.Show();
	}
	
	public override void Hide()
	{
		foreach(var tabButton in tabsButtons)
		{
			tabButton.Hide();
		}
		
		base.Hide();
	}

	private void UpdateHeroIcon(SelectHeroManager.HeroInfoContainer newHero)
	{
		heroAvatar.spriteName = SingletonMonoBehaviour<AtlasesManager>.Instance.GetHeroIconNameBy(newHero.HeroType);
		// After the sprite name changes, the icon is resized to its pixel-perfect size.
		AtlasesManager.InitPixelPerfectSizeIcon(ref heroAvatar, false);
	}

}
