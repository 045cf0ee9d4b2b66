/*
 * Maps enum keys to Resources paths and loads UI textures, hero icons and ability atlases from
 * them. GetTexture caches each loaded texture by its UITextures key, and OnDestroy unloads and
 * clears that cache. The two ability atlases load lazily on first property access and are dropped
 * on destroy. GetAtlasName and GetTextureName reuse the path switches but return only the last
 * path segment. PixelSize picks a scale from UIManager.ScreenOfMobile: Awake copies it into
 * UIAtlas.SharePixelSize, and InitPixelPerfectSizeIcon combines it with a layout coefficient to
 * resize icons.
 */
using UnityEngine;
using System.Collections.Generic;

public class AtlasesManager : SingletonMonoBehaviour<AtlasesManager> 
{
	/// <summary>
	/// Extra icon scale that InitPixelPerfectSizeIcon applies when its mobile flag is true;
	/// TABLE_ICON_COEF is applied when the flag is false.
	/// </summary>
	public const float MOBILE_ICON_COEF = 2.157f;
	public const float TABLE_ICON_COEF = 1.5f;
	
	/// <summary>
	/// Evaluated on every access, so it follows UIManager.ScreenOfMobile at call time, unlike the
	/// copy Awake stores once in UIAtlas.SharePixelSize.
	/// </summary>
	public static float PixelSize {
		get {
			return UIManager.ScreenOfMobile ? MOBILE_ICON_PIXELSIZE : TABLE_ICON_PIXELSIZE;
		}
	}
	
	private UIAtlas normaAbilitiesAtlas;
	public UIAtlas NormalAbilitiesAtlas {
		// Lazy load: if Resources.Load returns null, the field stays null and the ?? repeats the
		// load on the next access.
		get { return normaAbilitiesAtlas ?? (normaAbilitiesAtlas = Resources.Load<UIAtlas>("Atlases/Abilities_2048_normal")); }
	}
	
	private UIAtlas bwAbilitiesAtlas;
	public UIAtlas BWAbilitiesAtlas {
		get {return bwAbilitiesAtlas ?? (bwAbilitiesAtlas = Resources.Load<UIAtlas>("Atlases/Abilities_2048_BW"));}
	}
	
	public bool IsHDScreenResolution
	{
		// True on a mobile screen, or when the screen is taller than 768 pixels; a height of
		// exactly 768 on a non-mobile screen gives false.
		get {return UIManager.ScreenOfMobile || (Screen.height > 768);}
	}
	
	//#################################################  Methods

	const float TABLE_ICON_PIXELSIZE = 0.5f;
	const float MOBILE_ICON_PIXELSIZE = 0.618f;
	
	/// <summary>
	/// MakePixelPerfect runs first so that scaling starts from the sprite's native size and
	/// repeated calls don't compound. Example, a native 100x100 icon: on a non-mobile screen
	/// (PixelSize 0.5) with the flag false it becomes 100*0.5*1.5 = 75; on a mobile screen (0.618)
	/// with the flag true it becomes 100*0.618*2.157 = 133.30, and the int cast truncates that to
	/// 133.
	/// </summary>
	public static void InitPixelPerfectSizeIcon(ref UISprite iconSprite, bool modile = false)
	{
		iconSprite.MakePixelPerfect();
		
		iconSprite.width = (int)(iconSprite.width * PixelSize * (modile ? MOBILE_ICON_COEF : TABLE_ICON_COEF));
		iconSprite.height = (int)(iconSprite.height * PixelSize * (modile ? MOBILE_ICON_COEF : TABLE_ICON_COEF));
	}

	/// <summary>
	/// The first request for a key loads the texture and stores it, and later requests return the
	/// stored object. A null result from Resources.Load is stored too, so a missing asset is not
	/// retried. Keys without a path case resolve to the default path "2048".
	/// </summary>
	public Texture GetTexture(UITextures key)
    {
        if (cacheTextures.ContainsKey(key))
        {
            return cacheTextures[key];
        }
        Texture tex = Resources.Load<Texture>(GetTextureNameByEnum(key));
        cacheTextures.Add(key, tex);
        return tex;
    }

    /// <summary>
    /// Owned by this manager: OnDestroy calls Resources.UnloadAsset on each value, so callers
    /// should not keep these textures past the manager's lifetime.
    /// </summary>
    Dictionary<UITextures, Texture> cacheTextures = new Dictionary<UITextures, Texture>();

    /// <summary>
    /// Loads through Resources on every call and bypasses cacheTextures. Fox, Hawk, Lion and
    /// Salamander have their own files, and every other hero type, Bear and Snake included, gets
    /// the Lion path.
    /// </summary>
    public Texture GetHeroIcon(HeroType hero)
    {
        switch (hero)
        {
            case HeroType.Fox:
                return Resources.Load<Texture>("Textures/Heroes/Fox_icon");
            case HeroType.Hawk:
                return Resources.Load<Texture>("Textures/Heroes/Hawk_icon");
            case HeroType.Lion:
                return Resources.Load<Texture>("Textures/Heroes/Lion_icon");
            case HeroType.Salamander:
                return Resources.Load<Texture>("Textures/Heroes/Salamander_icon");
            case HeroType.Bear:
                return Resources.Load<Texture>("Textures/Heroes/Lion_icon");
            case HeroType.Snake:
                return Resources.Load<Texture>("Textures/Heroes/Lion_icon");
            default:
                return Resources.Load<Texture>("Textures/Heroes/Lion_icon");
        }
    }


    /// <summary>
    /// Returns paths relative to a Resources folder, without a file extension, as Resources.Load
    /// expects. Both GetTexture and GetTextureName depend on it, so a new UITextures value needs a
    /// case here or it falls to the default.
    /// </summary>
    string GetTextureNameByEnum(UITextures key)
    {


        switch (key)
        {
            case UITextures.LoadingScreen1:
                // The path must match the asset name exactly, including the space before the
                // number, and GetTextureName returns that space as well.
                return "Textures/LoadingScreens/Loading_screen_ 1";
            case UITextures.LoadingScreen2:
                return "Textures/LoadingScreens/Loading_screen_ 2";
            case UITextures.LoadingScreen3:
                return "Textures/LoadingScreens/Loading_screen_ 3";
            case UITextures.Level_1:
                return "Textures/Maps/Level1_Map";
            case UITextures.Level_2:
                return "Textures/Maps/Level2_Map";
            case UITextures.Level_3:
                return "Textures/Maps/Level3_Map";
            case UITextures.Level_4:
                return "Textures/Maps/Level4_Map";
            case UITextures.Level_5:
                return "Textures/Maps/Level5_Map";
            case UITextures.Level_6:
                return "Textures/Maps/Level6_Map";
            case UITextures.Level_7:
                return "Textures/Maps/Level7_Map";
            case UITextures.Level_8:
                return "Textures/Maps/Level8_Map";
            case UITextures.Level_9:
                return "Textures/Maps/Level9_Map";
            case UITextures.Level_10:
                return "Textures/Maps/Level10_Map";
            case UITextures.Level_11:
                return "Textures/Maps/Level11_Map";
            case UITextures.Chest_1:
                return "Textures/Chests/Chest_1";
            case UITextures.Chest_2:
                return "Textures/Chests/Chest_2";
            case UITextures.Chest_3:
                return "Textures/Chests/Chest_3";
            case UITextures.GlobalMap:
                return "Textures/GlobalMap/Global_map";
            case UITextures.GlobalMapBackground:
                return "Textures/GlobalMap/Background/Background";
            case UITextures.MultiplayerBackground:
                return "Textures/Multiplayer/Multiplayer_background";
            case UITextures.ComicsImage_1:
                return "Textures/Comics/ComicsImage_1";
            case UITextures.ComicsImage_2:
                return "Textures/Comics/ComicsImage_2";
            case UITextures.ComicsImage_3:
                return "Textures/Comics/ComicsImage_3";
            case UITextures.ComicsImage_4:
                return "Textures/Comics/ComicsImage_4";
            case UITextures.ComicsImage_5:
                return "Textures/Comics/ComicsImage_5";
            case UITextures.GlobalMap_Cloud:
                return "Textures/GlobalMap/Clouds/Cloud";
            case UITextures.GlobalMap_Clouds_Cloud_beginning:
                return "Textures/GlobalMap/Clouds/Cloud_beginning";
            case UITextures.GlobalMap_Desert_Island01:
                return "Textures/GlobalMap/Desert/island";
            case UITextures.GlobalMap_Grass_island01:
                return "Textures/GlobalMap/Grass/island01";
            case UITextures.GlobalMap_Grass_island02:
                return "Textures/GlobalMap/Grass/island02";
            case UITextures.GlobalMap_Grass_island03:
                return "Textures/GlobalMap/Grass/island03";
            case UITextures.GlobalMap_Grass_island04:
                return "Textures/GlobalMap/Grass/island04";
            case UITextures.GlobalMap_Grass_island05:
                return "Textures/GlobalMap/Grass/island05";
            case UITextures.GlobalMap_Grass_island06:
                return "Textures/GlobalMap/Grass/island06";
            // All ten snow island keys resolve to this same path, so each of them loads the same
            // texture under its own cache key.
            case UITextures.GlobalMap_Snow_island01:
                return "Textures/GlobalMap/Snow/island";
            case UITextures.GlobalMap_Snow_island02:
                return "Textures/GlobalMap/Snow/island";
            case UITextures.GlobalMap_Snow_island03:
                return "Textures/GlobalMap/Snow/island";
            case UITextures.GlobalMap_Snow_island04:
                return "Textures/GlobalMap/Snow/island";
            case UITextures.GlobalMap_Snow_island05:
                return "Textures/GlobalMap/Snow/island";
            case UITextures.GlobalMap_Snow_island06:
                return "Textures/GlobalMap/Snow/island";
            case UITextures.GlobalMap_Snow_island07:
                return "Textures/GlobalMap/Snow/island";
            case UITextures.GlobalMap_Snow_island08:
                return "Textures/GlobalMap/Snow/island";
            case UITextures.GlobalMap_Snow_island09:
                return "Textures/GlobalMap/Snow/island";
            case UITextures.GlobalMap_Snow_island10:
                return "Textures/GlobalMap/Snow/island";
            case UITextures.Bear_background:
                return "Textures/GlobalMap/Background/bear_background";
            case UITextures.Crow_background:
                return "Textures/GlobalMap/Background/crow_background";
            case UITextures.Fox_background:
                return "Textures/GlobalMap/Background/fox_background";
            case UITextures.Hawk_background:
                return "Textures/GlobalMap/Background/hawk_background";
            case UITextures.Lion_background:
                return "Textures/GlobalMap/Background/lion_background";
            case UITextures.Salamander_background:
                return "Textures/GlobalMap/Background/salamander_background";
            case UITextures.Snake_background:
                return "Textures/GlobalMap/Background/snake_background";
            case UITextures.Spider_background:
                return "Textures/GlobalMap/Background/spider_background";
            case UITextures.Mainposter:
                return "Textures/Poster/Main_poster";
            default:
                // This fallback contains no '/', so GetTextureName returns it unchanged.
                return "2048";
        }
    }

    /// <summary>
    /// All hero-specific ability keys, and Abilities itself, share one atlas path. Any key without
    /// a case falls back to the GlobalMap path.
    /// </summary>
    string GetAtlasNameByEnum(Atlases key)
    {
        switch (key)
        {
            case Atlases.GlobalMap:
                return "Atlases/GlobalMap/GlobalMap_2048";
            case Atlases.GamePopups:
                return "Atlases/GamePopups/GamePopups_2048";
            case Atlases.AbilitiesHawk:
            case Atlases.AbilitiesLion:
            case Atlases.AbilitiesFox:
            case Atlases.AbilitiesSalamander:
            case Atlases.AbilitiesBear:
            case Atlases.AbilitiesSnake:
            case Atlases.AbilitiesSpider:
            case Atlases.AbilitiesCrow:
            case Atlases.Abilities:
                return "Atlases/Abilities/Abilities_2048";
            case Atlases.Loading:
                return "Atlases/Loading/Loading_2048";
            case Atlases.Items:
                return "Atlases/Items/Items_2048";
            case Atlases.Store:
                return "Atlases/Store/Store_2048";
            case Atlases.Shop:
                return "Atlases/Shop/Shop_2048";
            case Atlases.DailyQuest:
                return "Atlases/DailyQuest/DailyQuest_2048";
            case Atlases.Multiplayer:
                return "Atlases/Multiplayer/Multiplayer_2048";
            case Atlases.MultiplayerGame:
                return "Atlases/MultiplayerGame/MultiplayerGame_2048";
            case Atlases.Chests:
                return "Atlases/Chests/Chests_2048";
            case Atlases.ChooseHero:
                return "Atlases/ChooseHero/ChooseHero_2048";
            case Atlases.Leaderboard:
                return "Atlases/Leaderboard/Leaderboard_2048";
            case Atlases.CountryFlags:
                return "Atlases/CountryFlags/CountryFlags_2048";
            case Atlases.GlobalMapAnimations:
                return "Atlases/Animations/GlobalMapAnimation_2048";
            default:
                return "Atlases/GlobalMap/GlobalMap_2048";
        }
    }

    /// <summary>
    /// Returns only the text after the last '/' and never loads the atlas. Example: Atlases.Store
    /// gives "Atlases/Store/Store_2048", which splits into three parts, and the result is
    /// "Store_2048".
    /// </summary>
    public string GetAtlasName(Atlases key)
	{
		string enumName = GetAtlasNameByEnum(key);
		string[] strArr = enumName.Split('/');
		return strArr[strArr.Length-1];
	}
	
	/// <summary>
	/// Same trimming as GetAtlasName: UITextures.Level_3 gives "Level3_Map". The default "2048"
	/// splits into a single element, which is returned as is.
	/// </summary>
	public string GetTextureName(UITextures key)
	{
		string enumName = GetTextureNameByEnum(key);
		string[] strArr = enumName.Split('/');
		return strArr[strArr.Length - 1];
	}

    /// <summary>
    /// Returns a sprite name rather than a path. Bottles and Scrolls share one icon name, which is
    /// also returned for any unlisted type.
    /// </summary>
    public string GetThingIconByType(InventoryType type)
    {
        switch (type)
        {
            case InventoryType.Armors:
                return "armor_slot_background_icon";
            case InventoryType.Bottles:
                return "bottle_scroll_slot_background_icon";
            case InventoryType.Clothes:
                return "clothe_slot_background_icon";
            case InventoryType.Jewels:
                return "jewel_slot_background_icon";
            case InventoryType.Scrolls:
                return "bottle_scroll_slot_background_icon";
            case InventoryType.Shoes:
                return "shoes_slot_background_icon";
            case InventoryType.Weapons:
                return "weapon_slot_background_icon";
            default:
                return "bottle_scroll_slot_background_icon";
        }
    }

    /// <summary>
    /// Returns a bare hero name, not a resource path. Types without a case return string.Empty, so
    /// callers get no name for them.
    /// </summary>
    public string GetHeroIconNameBy(HeroType type)
    {
        switch (type)
        {
            case HeroType.Fox:
                return "Fox";
            case HeroType.Lion:
                return "Lion";
            case HeroType.Hawk:
                return "Hawk";
            case HeroType.Salamander:
                return "Salamander";
            case HeroType.Bear:
                return "Bear";
            case HeroType.Snake:
                return "Snake";
            case HeroType.Spider:
                return "Spider";
            case HeroType.Crow:
                return "Crow";
            default:
                return string.Empty;
        }
    }


    /// <summary>
    /// Sets the shared NGUI atlas pixel size once, from the screen type at startup. A later change
    /// to UIManager.ScreenOfMobile does not update it.
    /// </summary>
    void Awake()
    {
        UIAtlas.SharePixelSize = PixelSize;
    }


    /// <summary>
    /// Unloads every cached texture and then clears the cache. The two atlas references are only
    /// set to null, not unloaded, so the next property access loads them again.
    /// </summary>
    protected override void OnDestroy()
    {
        foreach (Texture tex in cacheTextures.Values)
        {
            Resources.UnloadAsset(tex);
        }
        cacheTextures.Clear();

        normaAbilitiesAtlas = null;
        bwAbilitiesAtlas = null;

        base.OnDestroy();
    }
}
