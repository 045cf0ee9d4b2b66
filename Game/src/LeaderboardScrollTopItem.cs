/*
 * A leaderboard entry for one of the first three places, with the same data binding and avatar
 * loading as the other rows, plus a label tinted by place. Init fills the labels and the
 * rank-change indicator, then takes the avatar from FacebookManager's cache or subscribes to its
 * picture events. Results for other users are ignored, and the item unsubscribes once its own
 * user's result arrives. IWrapContent members expose the transform and root widget size to the
 * wrap layout, and Show and Hide switch both alpha and collider.
 */
using ProtoSerializableClasses;
using UnityEngine;

public class LeaderboardScrollTopItem : CachedMonoBehaviour, IWrapContent
{
    UnityEngine.Vector3 IWrapContent.LocalPosition { get { return LocalPosition; } set { LocalPosition = value; } }

    UnityEngine.Transform IWrapContent.Parent { get { return Parent; } set { Parent = value; } }

    public UnityEngine.Vector2 Size { get { return new UnityEngine.Vector2(Root.width, Root.height); } }

    public UIWidget.Pivot Pivot { get { return Root.pivot; } }

    public UnityEngine.GameObject GameObject { get { return gameObject; } }

    [SerializeField] private UIWidget label;
    [SerializeField] private UILabel number;
    [SerializeField] private UITexture avatar;
    [SerializeField] private Material avatarMaterialTemplate;
    [SerializeField] private UILabel nameTitle;
    [SerializeField] private UILabel points;
    [SerializeField] private UISprite countryFlag;
    [SerializeField] private UILabel countryTitle;
    [SerializeField] private UILabel bittleTitle;
    [SerializeField] private string bittleTitleKey;
    [SerializeField] private UILabel victoryTitle;
    [SerializeField] private string victoryTitleKey;
    [SerializeField] private SpriteToggle dynamicIconToggle;
    [SerializeField] private ColorToggle dynamicCountToggle;
    [SerializeField] private UILabel dynamicCount;

    private UIWidget root;
    private string pendingFbId;

    public void Init(ProtoLeaderboardUserInfo dataContainer)
    {
        // GetTopColor takes a 0-based index, so place 1 uses index 0 and place 3 uses index 2.
        label.color = LeaderboardManager.GetTopColor(dataContainer.placeNumber - 1);
        number.text = dataContainer.placeNumber + ".";
        nameTitle.text = dataContainer.userName;
        points.text = dataContainer.points.ToString();
        countryFlag.spriteName = Helper.GetCountryISOCode(dataContainer.country);
        countryTitle.text = dataContainer.country;
        bittleTitle.text = string.Format(bittleTitleKey.Localized(), dataContainer.battles);
        // The win rate is rounded to the nearest percent: 2 wins in 3 battles gives 66.67 + 0.5,
        // truncated to 67.
        victoryTitle.text = string.Format(victoryTitleKey.Localized(), (int)(100f * dataContainer.wins / dataContainer.battles + 0.5f));

        if(dataContainer.dynamic > 0)
        {
            dynamicIconToggle.Sprite.alpha = 1f;
            dynamicCountToggle.Widget.alpha = 1f;

            dynamicIconToggle.IsToggle = true;
            dynamicCountToggle.IsToggle = true;
            // Toggles on with "+N" for a rise. A negative value turns them off and shows "-N" from
            // the negated value.
            dynamicCount.text = "+" + dataContainer.dynamic;
        }
        else if(dataContainer.dynamic < 0)
        {
            dynamicIconToggle.Sprite.alpha = 1f;
            dynamicCountToggle.Widget.alpha = 1f;

            dynamicIconToggle.IsToggle = false;
            dynamicCountToggle.IsToggle = false;
            dynamicCount.text = "-" + (-dataContainer.dynamic);
        }
        else
        {
            // At zero only the alpha is cleared, so toggle states from a previous Init remain.
            dynamicIconToggle.Sprite.alpha = 0f;
            dynamicCountToggle.Widget.alpha = 0f;
        }

        // This is recorded before the lookup, so results for a user this item showed earlier are
        // rejected.
        pendingFbId = dataContainer.fbId;
        Texture loaded = FacebookManager.GetLoadedPicture(dataContainer.fbId);
        if(loaded != null)
        {
            // A cached picture skips the events and goes straight through the success handler.
            avatar.material = new Material(avatarMaterialTemplate);
            UserPictureLoadSuccessful(dataContainer.fbId, loaded);
        }
        else
        {
            // Each handler is removed before it is added, so calling Init again never leaves
            // duplicate subscriptions.
            FacebookManager.OnUserPictureLoadSuccessful -= UserPictureLoadSuccessful;
            FacebookManager.OnUserPictureLoadSuccessful += UserPictureLoadSuccessful;
            FacebookManager.OnUserPictureLoadFailed -= UserPictureLoadFailed;
            FacebookManager.OnUserPictureLoadFailed += UserPictureLoadFailed;
            FacebookManager.LoadUserPicture(dataContainer.fbId);

            avatar.material = new Material(avatarMaterialTemplate);
        }
    }

    /// <summary>
    /// Both events are dropped on the first result for this item's user, so only one picture is applied. The previous
    /// material is destroyed before it is replaced.
    /// </summary>
    private void UserPictureLoadSuccessful(string fbId, Texture picture)
    {
        // The events are shared by every item, so results for other users are skipped here.
        if(fbId != pendingFbId) return;
        FacebookManager.OnUserPictureLoadSuccessful -= UserPictureLoadSuccessful;
        FacebookManager.OnUserPictureLoadFailed -= UserPictureLoadFailed;

        Destroy(avatar.material);
        Material newMaterial = new Material(avatarMaterialTemplate);
        // The picture is set as the material's main texture, the standard Unity property name.
        newMaterial.SetTexture("_MainTex", picture);
        avatar.material = newMaterial;
    }

    private void UserPictureLoadFailed(string fbId, string error)
    {
        // On failure only the subscriptions are dropped, and the item keeps the template material.
        if(fbId != pendingFbId) return;
        FacebookManager.OnUserPictureLoadSuccessful -= UserPictureLoadSuccessful;
        FacebookManager.OnUserPictureLoadFailed -= UserPictureLoadFailed;
    }

    public void Show()
    {
        Root.alpha = 1f;
        collider.enabled = true;
    }

    public void Hide()
    {
        // The collider is disabled along with the alpha, so a hidden item cannot be clicked.
        Root.alpha = 0f;
        collider.enabled = false;
    }

    private UIWidget Root
    {
        get{
            return root ?? (root = GetComponent<UIWidget>());
        }
    }

    /// <summary>
    /// Drops any pending subscription so the shared events never call a destroyed item.
    /// </summary>
    private void OnDestroy()
    {
        FacebookManager.OnUserPictureLoadSuccessful -= UserPictureLoadSuccessful;
        FacebookManager.OnUserPictureLoadFailed -= UserPictureLoadFailed;
    }
}
