/*
 * A popup that pays one-time rewards for social actions: liking, joining a group, following on
 * Instagram or Twitter, sharing on Facebook, and reaching friend-count milestones. Start writes
 * the reward labels, wires the four follow buttons and subscribes to SocialManager's login and
 * share events, and OnDestroy unsubscribes them. Each time the popup is enabled, it rebuilds the
 * share and claim buttons to match the Facebook login state. Logged out, those buttons start a
 * login. Logged in, they share or claim, and a Graph API request fills in the greeting and avatar.
 * Milestone claims are stored in PlayerPrefs, while the other one-time flags are kept by
 * SocialManager.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using JsonFx.Json;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

public class UICommunityFollow : Popup
{
    [Header("Notify Login")]
    public TMPro.TextMeshProUGUI txtNotify;
    public RawImage avatar;
    [Header("UI Follow")]
    public int[] rewards;
    public TMPro.TextMeshProUGUI[] txtRewards;
    public Button btnLikeFanpage;
    public Button btnJoinOurGroup;
    public Button btnFollowInstagram;
    public Button btnFollowTwitter;
    public TMPro.TextMeshProUGUI txtShareFB;
    public Button btnShareFB;
    public TMPro.TextMeshProUGUI[] txtClaimFriends;
    public Button[] btnClaimFriends;
    private const string TXT_LOGIN_FAIL = "Login";
    private const string TXT_LOGIN_CLAIM = "Claim";
    private const string TXT_SHARE = "Share";
    private const string TXT_DONE = "Done";
    /// <summary>
    /// One PlayerPrefs key per milestone index, for example index 2 gives "2ClaimFriendFB". A value
    /// of 1 means already claimed, and a missing key reads as 0.
    /// </summary>
    private const string FormatStringClaimFriendDB = "{0}ClaimFriendFB";
    private const string QUERY_DB = "/me?fields=id,name,picture,friends";
    private string url = string.Empty;
    /// <summary>
    /// Set only after a download finishes and never persisted, so each new instance fetches the
    /// avatar again on its first successful query.
    /// </summary>
    private bool syncAvatarFB;
    private void Start()
    {
        // The first five labels use sprite 2 and the rest sprite 3, matching the money and gem
        // split of the rewards array.
        string format = "{0} <sprite=2>";
        for (int i = 0; i < 5; i++)
        {
            txtRewards[i].SetText(format, rewards[i]);
        }
        string format2 = "{0} <sprite=3>";
        for (int i = 5; i < rewards.Length; i++)
        {
            txtRewards[i].SetText(format2, rewards[i]);
        }
        // Each follow handler checks its flag and sets it before paying, so a reward is given
        // once. The click is forwarded to SocialManager every time, paid or not.
        btnLikeFanpage.onClick.AddListener(()=>{
            if (!SocialManager.Instance.FBIsAlreadyLike())
            {
                SocialManager.Instance.FBSetAlreadyLike();
                Singleton<GameUnitWrapper>.Instance.AddMoney(rewards[0]);
                Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGold, transform.position);
            }
            SocialManager.Instance.FBOnClickBtnLike();
        });
        btnJoinOurGroup.onClick.AddListener(()=>{
            if (!SocialManager.Instance.FBIsAlreadyJoinGroup())
            {
                SocialManager.Instance.FBSetAlreadyJoinGroup();
                Singleton<GameUnitWrapper>.Instance.AddMoney(rewards[1]);
                Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGold, transform.position);
            }
            SocialManager.Instance.FBOnClickBtnJoinGroup();
        });
        btnFollowInstagram.onClick.AddListener(()=>{
            if (!SocialManager.Instance.InstagramIsAlreadyFollow())
            {
                SocialManager.Instance.InstagramSetAlreadyFollow();
                Singleton<GameUnitWrapper>.Instance.AddMoney(rewards[2]);
                Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGold, transform.position);
            }
            SocialManager.Instance.InstagramOnClickBtnFollow();
        });
        btnFollowTwitter.onClick.AddListener(()=>{
                if (!SocialManager.Instance.TwitterIsAlreadyFollow())
                {
                    SocialManager.Instance.TwitterSetAlreadyFollow();
                    Singleton<GameUnitWrapper>.Instance.AddMoney(rewards[3]);
                    Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGold, transform.position);
                }
                SocialManager.Instance.TwitterOnClickBtnFollow();
            });
        // These handlers react to login or share changes after the popup is shown. The state at
        // enable time is applied separately by TimerUpdateFriend.
        SocialManager.Instance.OnFacebookLoginSuccessed += OnFBLoginSucess;
        SocialManager.Instance.OnFacebookLoginFail += OnFBLoginFail;
        SocialManager.Instance.OnFacebookShareSuccessed += OnFBShareSucess;
    }

    private void OnDestroy()
    {
        SocialManager.Instance.OnFacebookLoginSuccessed -= OnFBLoginSucess;
        SocialManager.Instance.OnFacebookLoginFail -=  OnFBLoginFail;
        SocialManager.Instance.OnFacebookShareSuccessed -= OnFBShareSucess;
    }

    private void OnEnable()
    {
        StartCoroutine(TimerUpdateFriend());
    }

    /// <summary>
    /// Runs on every enable, after the end of the current frame, and applies whichever setup
    /// matches FB.IsLoggedIn at that moment.
    /// </summary>
    IEnumerator TimerUpdateFriend()
    {
        yield return new WaitForEndOfFrame();

        if (!FB.IsLoggedIn)
        {
            OnFBLoginFail();
        }
        else
        {
            OnFBLoginSucess();
        }
    }
    
    private void OnFBLoginSucess()
    {
        // Both state handlers add listeners, so clearing first keeps repeated enables or login
        // events from stacking handlers that would fire once per stacked copy on a single click.
        RemoveBtnClaim();
        txtShareFB.SetText(TXT_SHARE);
        btnShareFB.onClick.AddListener(() =>
        {
            SocialManager.Instance.FBShare();
        });

        for (int i = 0; i < btnClaimFriends.Length; i++)
        {
            // A per-iteration copy, because the for-loop variable is shared by all closures;
            // without it every button would call OnClickClaimFriend with btnClaimFriends.Length.
            int indexBtnClaim = i;
            btnClaimFriends[indexBtnClaim].onClick.AddListener(() =>
            {
                OnClickClaimFriend(indexBtnClaim);
            });
        }
        GetStateTextBtnClaimFriendFB();
        
        // The response arrives asynchronously. A failed request changes nothing; an answer with no
        // friends (the friends permission not granted) counts none.
        FB.API(QUERY_DB, HttpMethod.GET, result =>
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                return;
            }
            FBUser fbUser = JsonReader.Deserialize<FBUser>(result.RawResult);
            // This count only chooses the greeting text. Claim eligibility uses SocialManager's
            // own count instead.
            int numberOfFriends = fbUser.friends == null ? 0 : fbUser.friends.data.Count;
            if (numberOfFriends > 0)
            {
                txtNotify.SetText(string.Format("Hi, {0}\nYou have {1} friends play game", fbUser.name, numberOfFriends));
            }
            else
            {
                txtNotify.SetText(string.Format("Hi, {0}\nShare game to invite friend play game and more", fbUser.name));
            }

            // Only the first successful response in this instance downloads the avatar. Later
            // logins reuse the texture already assigned.
            if (!syncAvatarFB)
            {
                url = fbUser.picture.data.url;
                StartCoroutine(SyncAvatarLoginFB());
            }

            avatar.gameObject.SetActive(true);
        }, null);
    }

    IEnumerator SyncAvatarLoginFB()
    {
        // A small placeholder texture. LoadImageIntoTexture replaces its size and contents with
        // the downloaded image.
        Texture2D tex = new Texture2D(4, 4, TextureFormat.DXT1, false);

        using (WWW www = new WWW(url))
        {
            yield return www;
            www.LoadImageIntoTexture(tex);
            avatar.texture = tex;
        }

        syncAvatarFB = true;
    }

    private void OnFBLoginFail()
    {
        RemoveBtnClaim();
        txtShareFB.SetText(TXT_LOGIN_FAIL);
        btnShareFB.onClick.AddListener(() =>
        {
            SocialManager.Instance.FBLogIn();
        });
        
        for (int i = 0; i < btnClaimFriends.Length; i++)
        {
            // Labels are set directly here; the per-key Done state is not consulted while logged
            // out.
            txtClaimFriends[i].SetText(TXT_LOGIN_FAIL);
            btnClaimFriends[i].onClick.AddListener(() =>
            {
                SocialManager.Instance.FBLogIn();
            });
        }

        txtNotify.SetText("You are not login Facebook");
        avatar.gameObject.SetActive(false);
    }

    private void RemoveBtnClaim()
    {
        btnShareFB.onClick.RemoveAllListeners();
        for (int i = 0; i < btnClaimFriends.Length; i++)
        {
            btnClaimFriends[i].onClick.RemoveAllListeners();
        }
    }

    /// <summary>
    /// Milestone thresholds are 1, 5, 10 and 20 friends for indices 0–3, paying gems from
    /// rewards[5] to rewards[8]. For example, index 1 with 7 friends and an unset key stores 1
    /// under "1ClaimFriendFB" and adds rewards[6] gems. A second click finds the key set and pays
    /// nothing. With 3 friends, nothing happens and the label stays Claim. Indices above 3 match no
    /// case. Labels are refreshed afterwards in every case.
    /// </summary>
    private void OnClickClaimFriend(int indexBtnClaim)
    {
        var nameKeyClaimFriend = string.Format(FormatStringClaimFriendDB, indexBtnClaim);
        var keyPrefsClaimFriend = PlayerPrefs.GetInt(nameKeyClaimFriend, 0);
        var numberOfFriends = SocialManager.Instance.FBGetNumberOfFriends();
        switch (indexBtnClaim)
        {
            case 0:
                if (keyPrefsClaimFriend == 0 && numberOfFriends >= 1)
                {
                    PlayerPrefs.SetInt(nameKeyClaimFriend, 1);
                    Singleton<GameUnitWrapper>.Instance.AddGem(rewards[5]);
                    Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGold, transform.position);
                }
                break;
            case 1:
                if (keyPrefsClaimFriend == 0 && numberOfFriends >= 5)
                {
                    PlayerPrefs.SetInt(nameKeyClaimFriend, 1);
                    Singleton<GameUnitWrapper>.Instance.AddGem(rewards[6]);
                    Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGold, transform.position);
                }
                break;
            case 2:
                if (keyPrefsClaimFriend == 0 && numberOfFriends >= 10)
                {
                    PlayerPrefs.SetInt(nameKeyClaimFriend, 1);
                    Singleton<GameUnitWrapper>.Instance.AddGem(rewards[7]);
                    Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGold, transform.position);
                }
                break;
            case 3:
                if (keyPrefsClaimFriend == 0 && numberOfFriends >= 20)
                {
                    PlayerPrefs.SetInt(nameKeyClaimFriend, 1);
                    Singleton<GameUnitWrapper>.Instance.AddGem(rewards[8]);
                    Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGold, transform.position);
                }
                break;
        }
        
        GetStateTextBtnClaimFriendFB();
    }

    private void GetStateTextBtnClaimFriendFB()
    {
        // The fixed count of four matches the four milestone cases, so txtClaimFriends needs at
        // least four entries. While logged out, every label reads Claim whatever is stored.
        for (int i = 0; i < 4; i++)
        {
            var nameKeyClaimFriend = string.Format(FormatStringClaimFriendDB, i);
            var keyPrefsClaimFriend = PlayerPrefs.GetInt(nameKeyClaimFriend, 0);
            
            if (!FB.IsLoggedIn)
            {
                txtClaimFriends[i].SetText(TXT_LOGIN_CLAIM);
                continue;
            }

            if (keyPrefsClaimFriend == 0)
            {
                txtClaimFriends[i].SetText(TXT_LOGIN_CLAIM);
            }
            else
            {
                txtClaimFriends[i].SetText(TXT_DONE);
            }
        }
    }

    /// <summary>
    /// Called from SocialManager's share event. The share reward is paid once, guarded by
    /// SocialManager's flag, which is set before the money is added.
    /// </summary>
    private void OnFBShareSucess()
    {
        if (!SocialManager.Instance.FBIsAlreadyShare())
        {
            SocialManager.Instance.FBSetAlreadyShare();
            Singleton<GameUnitWrapper>.Instance.AddMoney(rewards[4]);
            Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGold, transform.position);
        }
    }

    public void ClosePopup()
    {
        // Closing goes through ZUIManager's back navigation rather than hiding this object
        // directly.
        ZUIManager.Instance.Back();
    }
}
