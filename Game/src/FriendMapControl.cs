/*
 * Places friends' profile pictures on the adventure map at the stage point each friend has
 * reached. Friend ids come from both the "invitable_friends" and "friends" lists of a loaded
 * profile; each new id gets an empty FriendData entry and a picture request, and then progress for
 * all known ids is requested. Pictures and levels arrive separately through events, and a friend
 * is placed only once both are present. The static friends dictionary keeps entries from one map
 * instance to the next, while Init and Relese attach and detach the event handlers for each
 * instance.
 */
#pragma warning disable 649
using ProtoSerializableClasses;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Per-friend state filled in two separate steps: the picture from the picture event and the level
/// from the progress answer; output is the widget shown on the map.
/// </summary>
public class FriendData
{
    public string currentLevel;
    public Texture picture;
    public UITexture output;

    public bool IsInit
    {
        // Both parts are needed: a friend whose picture has loaded but whose level has not yet
        // arrived is not placed.
        get { return !currentLevel.IsNullOrEmpty() && picture != null; }
    }
}

public class FriendMapControl : PanelControl
{
    [SerializeField]
    private UITexture outputTemplate;
    /// <summary>
    /// Static and keyed by user id, so it is shared by every instance and kept when the map is
    /// rebuilt.
    /// </summary>
    private static Dictionary<string, FriendData> friends = new Dictionary<string, FriendData>();
    protected override void Init()
    {
        FacebookManager.OnFriendPictureLoadSuccessful += UpdateMap;
        FacebookManager.OnProfileLoadSuccessful += InitLoadPicture;
        RequestManager.OnFriendsAdventureProgressLoaded += UpdateFriendProgress;
        // When friends are already known from an earlier map, progress is requested at once
        // instead of waiting for a new profile load.
        if (FacebookManager.IsLoggedIn && RequestManager.CanDoRequest && friends.Count > 0)
        {
            RequestManager.Instance.GetFriendsAdventureProgress(new List<string>(friends.Keys).ToArray());
        }
    }
    protected override void Relese()
    {
        FacebookManager.OnFriendPictureLoadSuccessful -= UpdateMap;
        FacebookManager.OnProfileLoadSuccessful -= InitLoadPicture;
        RequestManager.OnFriendsAdventureProgressLoaded -= UpdateFriendProgress;
    }
    private void UpdateMap(string fbUserId, Texture picture)
    {
        // A picture may arrive for an id that is not listed yet, so an entry is created for it.
        if (!friends.ContainsKey(fbUserId))
        {
            friends.Add(fbUserId, new FriendData());
        }
        var friend = friends[fbUserId];
        friend.picture = picture;
        // The first picture creates the widget; later pictures only swap its texture and resize it
        // to the new pixel size.
        if (friend.output == null)
        {
            friend.output = CreateOutput(picture);
        }
        else
        {
            friend.output.mainTexture = picture;
            friend.output.MakePixelPerfect();
        }
        // Every update repositions all friends, at a cost of friends times stage points.
        RepositionFriends();
    }
    private void UpdateFriendProgress(InProtoFriendsProgress.FriendProgress[] friendsProgress)
    {
        // An answer without friends comes as null (RequestManager passes it on unchanged).
        if (friendsProgress == null)
        {
            return;
        }
        foreach (var friendProgress in friendsProgress)
        {
            // Progress for ids not in the dictionary is ignored.
            if (friends.ContainsKey(friendProgress.userId))
            {
                friends[friendProgress.userId].currentLevel = friendProgress.currentLevel;
            }
        }
        RepositionFriends();
    }
    private void RepositionFriends()
    {
        foreach (KeyValuePair<string, FriendData> pairs in friends)
        {
            if (pairs.Value.IsInit)
            {
                // The picture made on an earlier map goes with that map; it is made again here.
                if (pairs.Value.output == null)
                {
                    pairs.Value.output = CreateOutput(pairs.Value.picture);
                }
                // The friend's picture stands on the map point of the stage it has reached.
                foreach (StagePointControl point in FindObjectsOfType<StagePointControl>())
                {
                    // If several points share the friend's stage id, the last one found sets the
                    // position; if none match, the picture stays where CreateOutput placed it, at
                    // the panel's local origin.
                    if (point.StageSettings != null && point.StageSettings.Id == pairs.Value.currentLevel)
                    {
                        pairs.Value.output.cachedTransform.position = point.CachedTransform.position;
                        UnityDebugging.Debugging.DebugLog("FriendMapControl", "RepositionFriends()", "Friend", pairs.Key, "at", point.name);
                    }
                }
            }
        }
    }
    private void InitLoadPicture(Dictionary<string, object> profile)
    {
        if (profile.ContainsKey("invitable_friends"))
        {
            // The cast assumes a list of dictionaries that each hold an "id"; any other shape
            // throws InvalidCastException.
            var invitable_friends = (List<object>)profile["invitable_friends"];
            if (invitable_friends.Count > 0)
            {
                foreach (var friend in invitable_friends)
                {
                    var fbUserId = ((Dictionary<string, object>)friend)["id"].ToString();
                    // Known ids are skipped, so an id that appears in both lists, or in a later
                    // profile, has its picture requested only once.
                    if (!friends.ContainsKey(fbUserId))
                    {
                        friends.Add(fbUserId, new FriendData());
                        FacebookManager.LoadFriendPicture(fbUserId);
                    }
                }
            }
        }
        if (profile.ContainsKey("friends"))
        {
            var invitable_friends = (List<object>)profile["friends"];
            if (invitable_friends.Count > 0)
            {
                foreach (var friend in invitable_friends)
                {
                    var fbUserId = ((Dictionary<string, object>)friend)["id"].ToString();
                    if (!friends.ContainsKey(fbUserId))
                    {
                        friends.Add(fbUserId, new FriendData());
                        FacebookManager.LoadFriendPicture(fbUserId);
                    }
                }
            }
        }
        // Progress is requested for every known id, not only the ones added by this profile.
        if (RequestManager.CanDoRequest && friends.Count > 0)
        {
            RequestManager.Instance.GetFriendsAdventureProgress(new List<string>(friends.Keys).ToArray());
        }
    }
    private UITexture CreateOutput(Texture picture)
    {
        // Clones the template, parents it to this panel with the local transform reset so that
        // position, rotation and scale follow the panel, and registers the widget with the UIPanel
        // so it is drawn.
        UITexture texture = (UITexture)Instantiate(outputTemplate);
        texture.mainTexture = picture;
        texture.MakePixelPerfect();
        texture.cachedTransform.parent = Panel.cachedTransform;
        texture.cachedTransform.localPosition = Vector3.zero;
        texture.cachedTransform.localRotation = Quaternion.identity;
        texture.cachedTransform.localScale = Vector3.one;
        Panel.AddWidget(texture);
        return texture;
    }
}
