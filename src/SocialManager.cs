using System;
using System.Collections.Generic;
using Facebook.Unity;
using JsonFx.Json;
using MoreMountains.Tools;
using UnityEngine;

/// <summary>
/// The game's wrapper around Facebook sign-in and sharing and the links to its social pages. Each
/// page's flag remembers, saved, that its one-time reward was paid.
/// </summary>
public class SocialManager : Singleton<SocialManager>
{
    const string KEY_FB_LIKE = "FBAlreadyLike";
    const string KEY_FB_JOIN_GROUP = "FBAlreadyJoinGroup";
    const string KEY_FB_SHARE = "FBAlreadyShare";
    const string KEY_INSTAGRAM_FOLLOW = "InstagramAlreadyFollow";
    const string KEY_TWITTER_FOLLOW = "TwitterAlreadyFollow";

    const string URL_FANPAGE = "https://www.facebook.com/game-studio.example";
    const string URL_GROUP = "https://www.facebook.com/groups/game-studio.example";
    const string URL_INSTAGRAM = "https://www.instagram.com/game-studio.example";
    const string URL_TWITTER = "https://twitter.com/game-studio.example";
    const string URL_STORE = "https://play.google.com/store/apps/details?id=game-studio.example";
    const string QUERY_FRIENDS = "/me?fields=friends";

    /// <summary>
    /// Each event starts with an empty handler, so Invoke never meets a null delegate even with no
    /// subscribers.
    /// </summary>
    public event Action OnFacebookLoginSuccessed = () => { };
    public event Action OnFacebookLoginFail = () => { };
    public event Action OnFacebookShareSuccessed = () => { };

    /// <summary>
    /// Friends who play the game, as the Graph API last answered while signed in.
    /// </summary>
    private int numberOfFriends;

    public bool FBIsAlreadyLike() { return IsDone(KEY_FB_LIKE); }
    public void FBSetAlreadyLike() { SetDone(KEY_FB_LIKE); }
    public void FBOnClickBtnLike() { Application.OpenURL(URL_FANPAGE); }

    public bool FBIsAlreadyJoinGroup() { return IsDone(KEY_FB_JOIN_GROUP); }
    public void FBSetAlreadyJoinGroup() { SetDone(KEY_FB_JOIN_GROUP); }
    public void FBOnClickBtnJoinGroup() { Application.OpenURL(URL_GROUP); }

    public bool InstagramIsAlreadyFollow() { return IsDone(KEY_INSTAGRAM_FOLLOW); }
    public void InstagramSetAlreadyFollow() { SetDone(KEY_INSTAGRAM_FOLLOW); }
    public void InstagramOnClickBtnFollow() { Application.OpenURL(URL_INSTAGRAM); }

    public bool TwitterIsAlreadyFollow() { return IsDone(KEY_TWITTER_FOLLOW); }
    public void TwitterSetAlreadyFollow() { SetDone(KEY_TWITTER_FOLLOW); }
    public void TwitterOnClickBtnFollow() { Application.OpenURL(URL_TWITTER); }

    public bool FBIsAlreadyShare() { return IsDone(KEY_FB_SHARE); }
    public void FBSetAlreadyShare() { SetDone(KEY_FB_SHARE); }

    bool IsDone(string key)
    {
        return SaveLoadHandler.Exist(key) && SaveLoadHandler.Load<bool>(key);
    }

    void SetDone(string key)
    {
        SaveLoadHandler.Save<bool>(key, true);
    }

    /// <summary>
    /// The friend count is fetched before the success event, so listeners read it up to date.
    /// </summary>
    public void FBLogIn()
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, result =>
        {
            if (!FB.IsLoggedIn)
            {
                OnFacebookLoginFail.Invoke();
                return;
            }

            ReadNumberOfFriends(() => OnFacebookLoginSuccessed.Invoke());
        });
    }

    void ReadNumberOfFriends(Action done)
    {
        FB.API(QUERY_FRIENDS, HttpMethod.GET, friendsResult =>
        {
            if (string.IsNullOrEmpty(friendsResult.Error))
            {
                FBFriends friends = JsonReader.Deserialize<FBUser>(friendsResult.RawResult).friends;
                numberOfFriends = friends == null ? 0 : friends.data.Count;
            }

            done();
        });
    }

    /// <summary>
    /// Only a share that went through, neither cancelled nor failed, counts.
    /// </summary>
    public void FBShare()
    {
        FB.ShareLink(new Uri(URL_STORE), callback: result =>
        {
            if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
            {
                OnFacebookShareSuccessed.Invoke();
            }
        });
    }

    /// <summary>
    /// Read again whenever the player is signed in, so a sign-in kept from an earlier launch counts
    /// too.
    /// </summary>
    public int FBGetNumberOfFriends()
    {
        if (FB.IsLoggedIn)
        {
            ReadNumberOfFriends(() => { });
        }

        return numberOfFriends;
    }
}
