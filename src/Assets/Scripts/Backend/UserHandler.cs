/*
 * Keeps the logged-in player and their friends in sync with the login SDK, a REST backend and a
 * score table. Connect runs a fixed callback chain: SDK init, login, long-lived token extension,
 * REST token fetch, then a one-time reward. The highscore upload and the friend queries run inside
 * that chain, so each step starts only after the one before it has succeeded. Tokens are held in
 * static fields and mirrored to JSON files under the persistent data path, so a later launch can
 * reuse them. Game-over messages push the player's score, upload a new best, then refetch friend
 * scores, and Rank is recomputed lazily from those shared scores.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using IXVELIX.Coroutines;
using System.IO;
using Facebook.Unity;
using SimpleJSON;
using System.Linq;
using IXVELIX.Messages;

[InitializeClass(-2)]
public static class UserHandler
{
    private static readonly Vector3 DEBUG_POS_FROM = new Vector3(-268, -21);
    private static readonly Vector3 DEBUG_POS_TO = new Vector3(-268, 21);
    private const bool DEBUG = false;
    /// <summary>
    /// Format string whose {0} is the table RowKey, filled with the player's id for uploads and
    /// with each friend's id for score reads.
    /// </summary>
    private const string tableURL = "https://scores.example/scores(PartitionKey='scores',RowKey='{0}')?sv=2017-11-09&ss=t&srt=sco&sp=rwau&se=2040-05-31T00:50:09Z&st=2018-05-30T16:50:09Z&spr=https,http&sig=YOUR_SAS_SIGNATURE";

    #region Friends
    /// <summary>
    /// A dictionary of user's Facebook friends, keyed by the unique userId they have in the current game
    /// </summary>
    public static Dictionary<long, User> friends = new Dictionary<long, User>();

    /// <summary>
    /// The player. This contains their highscore and its rank, their facebook id
    /// </summary>
    public static User player;
    /// <summary>
    /// Cached 1-based rank of the player among friends, valid only while _rankDirty is false.
    /// </summary>
    private static int _rank;
    public static int Rank
    {
        get
        {
            // Recomputed only after SetPlayer, a game over or a received friend score has set the
            // dirty flag, so repeated reads cost nothing.
            if (_rankDirty)
            {
                _rankDirty = false;

                var players = friends.Values.ToList();
                if (player != null)
                {
                    players.Add(player);
                }
                // OrderByDescending is a stable sort and the player is appended after the friends,
                // so a friend with an equal score ranks ahead. For example, friends 50 and 40 with
                // the player at 40 order as 50, 40 (friend), 40 (player), giving rank 3.
                var ranking = players.OrderByDescending(x => x.Score).ToList();

                // IndexOf returns -1 when player is null, which makes the rank 0.
                _rank = ranking.IndexOf(player) + 1;
            }
            return _rank;
        }
    }

    private static bool _rankDirty = true;

    /// <summary>
    /// Initialize user handler. Should be called on startup, after which the user is properly initiated.
    /// </summary>
    [InitializeMethod]
    public static void OnInitialize()
    {
        // Initialize does not run here; it waits until a PLAYER_INITIALIZED message is posted.
        MSGer.AddListener<MSGS.PLAYER_INITIALIZED>(msg => Initialize());
        MSGer.AddListener<MSGS.GAME_IS_OVER>(msg =>
        {
            // Only a logged-in session copies the round's score and refreshes the board; offline
            // rounds leave the stored highscore untouched here.
            if(Connected)
            {
                player.Score = global::Main.Instance.PlayerData.Score;
                _rankDirty = true;
                HandleHighscore();
                UpdateFriends();
            } 
        });
    }

    private static void HandleHighscore()
    {
        if(UpdateHighscore())
        {
            UploadHighscore();
        }
    }

    public static bool UpdateHighscore()
    {
        // Uses >= so a score equal to the stored best still counts and is uploaded again. For
        // example, a stored best of 120 and a score of 120 return true.
        bool isNewHighscore = Connected && player != null && player.Score >= global::Main.Instance.PlayerData.HighScore;
        if(isNewHighscore)
        {
            global::Main.Instance.PlayerData.HighScore = player.Score;
            return true;
        }
        return false;
    }

    public static bool Connected
    {
        get
        {
            // Reflects only the SDK's login state, not whether a REST token exists.
            return FB.IsLoggedIn;
        }
    }
    #endregion
    #region Token
    /// <summary>
    /// Facebook token. Only contains the token string and expiration date.
    /// </summary>
    public static ModifiedFacebookAccessToken facebookAccessToken;

    /// <summary>
    /// Both paths are appended to Application.persistentDataPath, so the leading slash acts as the
    /// separator.
    /// </summary>
    private const string facebookTokenPath = "/FacebookToken.json";
    private const string restTokenPath = "/Token.json";

    public static void DeleteFacebookToken()
    {
        if (File.Exists(Application.persistentDataPath + facebookTokenPath))
        {
            File.Delete(Application.persistentDataPath + facebookTokenPath);
            Debug.Log("Deleted facebook token.");
        }
        else
        {
            Debug.Log("No facebook token found.");
        }
    }

    private static void SaveFacebookToken()
    {
        // In .NET, deleting a missing file is not an error, so the first save works too;
        // WriteAllText then creates or overwrites the file.
        File.Delete(Application.persistentDataPath + facebookTokenPath);

        File.WriteAllText(Application.persistentDataPath + facebookTokenPath, Serializer.ToJSON<ModifiedFacebookAccessToken>(facebookAccessToken));
    }

    public static void DeleteRestToken()
    {
        if (File.Exists(Application.persistentDataPath + restTokenPath))
        {
            File.Delete(Application.persistentDataPath + restTokenPath);
            Debug.Log("Deleted rest token.");
        }
        else
        {
            Debug.Log("No rest token found.");
        }
    }

    private static bool dbgRetrievedFacebookTokenOnline = false;
    private static void SaveRestToken()
    {
        File.WriteAllText(Application.persistentDataPath + restTokenPath, Serializer.ToJSON<RestToken>(RestAPI.CurrentRestToken));
    }
    #endregion
    #region Init
    /// <summary>
    /// Load the tokens that were saved, map the REST urls and bind the highscore upload key
    /// </summary>
    public static void Initialize()
    {
        // The REST token is restored before any Connect call, so GetRestToken can reuse it instead
        // of requesting a new one.
        if (File.Exists(Application.persistentDataPath + restTokenPath))
        {
            string content = File.ReadAllText(Application.persistentDataPath + restTokenPath);
            RestAPI.CurrentRestToken = Serializer.FromJSON<RestToken>(content);
        }

        if (File.Exists(Application.persistentDataPath + facebookTokenPath))
        {
            string content = File.ReadAllText(Application.persistentDataPath + facebookTokenPath);
            facebookAccessToken = Serializer.FromJSON<ModifiedFacebookAccessToken>(content);
            // A saved Facebook token means the user logged in earlier, so the login chain and
            // friend refresh start right away without a prompt.
            Connect(delegate () { });
            UpdateFriends();
        }
        string baseURL = "https://surfatron.example/";

        var dict = new Dictionary<string, string>();
        dict.Add("friends", baseURL + "friends/");
        dict.Add("player", baseURL + "player/");
        dict.Add("convert_token", baseURL + "auth/convert-token/");
        dict.Add("refresh_token", baseURL + "auth/token");
        dict.Add("openconnection", baseURL + "openconnection/");
        dict.Add("fetchitems", baseURL + "fetchitems/");
        dict.Add("setitems", baseURL + "setitems/");
        dict.Add("savedata", baseURL + "savedata/");
        dict.Add("extendfacetoken", baseURL + "extendfacetoken/");

        // GetURL in ExtendFacebookToken, GetRestToken and RefreshRestToken looks up these keys, so
        // renaming one here breaks that request.
        RestAPI.urlMapper = dict;

        InputBinding.BindKeyPress("default", KeyCode.L, () => UploadHighscore());

    }
    #endregion
    #region Update Score
    /// <summary>
    /// Upload the player's highscore to the score table
    /// </summary>
    #region Call Table
    public static void UploadHighscore(Action callback = null)
    {
        Connect(new Action(() =>
        {
            JSONNode data = new JSONClass();
            // The "0" format writes the score without decimals; for example, 123.6 becomes "124".
            data["score"] = global::Main.Instance.PlayerData.HighScore.ToString("0");

            string finalURL = string.Format(tableURL, player.id);
            // A PUT to the row keyed by the player's id, so each player has exactly one row that
            // is overwritten on every upload.
            WebRequest webRequest = RestAPI.GetRequest(finalURL, "PUT", data.ToString(), false);
            webRequest.timeoutMax = 10f;
            webRequest.OnConnectionSucceeded = new Action<WebRequest>((web) =>
            {
                UnityEngine.Debug.Log(web.GetResult());
                DEBUG_MSG("Uploaded highscore");
                if(callback != null)
                {
                    callback();
                }
            });
            webRequest.SendRequest();
        }));
    }

    public static void UpdateFriends()
    {
        // Friends are loaded only once per session (see friendsRetrieved); later calls go straight
        // to fetching their scores.
        Connect(() => GetFacebookUsers(() => GetFriendScores()));
    }
    #endregion

    #endregion

    #region Login to service
    /// <summary>
    /// Each step calls the next one only from its success path. If login, token extension or the
    /// REST token request fails, callback is never invoked and the caller's action is dropped
    /// without an error.
    /// </summary>
    public static void Connect(Action callback)
    {
        InitFacebook(() =>
        {
            LoginToFacebook(() =>
            {
                ExtendFacebookToken(() =>
                {
                    GetRestToken(() =>
                    {
                        ClaimReward(() => callback());
                    });
                });
            });
        });
    }

    /// <summary>
    /// Clears the tokens both in memory and on disk, so the next Connect must show the login prompt
    /// again.
    /// </summary>
    public static void Disconnect()
    {
        FB.LogOut();
        facebookAccessToken = null;
        RestAPI.CurrentRestToken = null;
        AccessToken.CurrentAccessToken = null;

        DeleteFacebookToken();
        DeleteRestToken();
    }

    private static void InitFacebook(System.Action callback)
    {
        if (!FB.IsInitialized)
        {
            // FB.Init is asynchronous; the chain continues from its completion callback.
            FB.Init(() => callback(), null);
        }
        else
        {
            callback();
        }
    }

    private static void LoginToFacebook(System.Action callback)
    {
        if (!FB.IsLoggedIn)
        {
            FB.ActivateApp();
            // A saved token that has not expired is handed back to the SDK, so no login dialog is
            // shown.
            if (facebookAccessToken != null && !facebookAccessToken.IsExpired)
            {
                DEBUG_MSG("FB LOGIN EXISTING");
                AccessToken.CurrentAccessToken = facebookAccessToken.GetAccessToken();
                SetPlayer(AccessToken.CurrentAccessToken.UserId);
                callback();
                // Posted after callback returns, so listeners may run after later chain steps have
                // already been started.
                MSGer.Post<MSGS.FB_LOGGED_IN>(msg => { });
            }
            else
            {
                DEBUG_MSG("FB LOGIN NEW");
                FB.LogInWithReadPermissions(readPerms, loginResult =>
                {
                    if (FB.IsLoggedIn)
                    {
                        DEBUG_MSG("FB LOGIN SUCCESS");
                        // A freshly granted token is marked not long-lived, so ExtendFacebookToken
                        // will exchange it next in the chain.
                        facebookAccessToken = new ModifiedFacebookAccessToken(AccessToken.CurrentAccessToken, false);
                        SetPlayer(AccessToken.CurrentAccessToken.UserId);
                        SaveFacebookToken();
                        callback();
                        MSGer.Post<MSGS.FB_LOGGED_IN>(msg => { });
                    }
                    else
                    {
                        DEBUG_MSG("FB LOGIN FAILED");
                        // On failure callback is not called, so the chain ends here.
                        UnityEngine.Debug.Log("Login unsuccesseful: " + loginResult.RawResult.Bold());
                    }
                });
            }
        }
        else
        {
            // The SDK may already be logged in before any player object exists, for example on a
            // second Connect before SetPlayer ran.
            if (player == null)
            {
                SetPlayer(AccessToken.CurrentAccessToken.UserId);
            }
            callback();
        }
    }

    private static void SetPlayer(string id)
    {
        // The SDK's string user id is parsed to a long so it matches the keys used in friends and
        // the table RowKey.
        player = new User(Convert.ToInt64(id));
        _rankDirty = true;
        // The photo is only requested when the profile permission was granted.
        if (AccessToken.CurrentAccessToken.Permissions.Contains("public_profile"))
        {
            SetProfilePhoto(player);
        }
    }

    private static void ExtendFacebookToken(System.Action callback)
    {
        if (facebookAccessToken != null)
        {
            // A token already marked long-lived skips the request, so the exchange happens at most
            // once per token.
            if (!facebookAccessToken.longLived)
            {
                WWWForm form = new WWWForm();
                form.AddField("tokenstring", facebookAccessToken.tokenString);

                WebRequest webRequest = RestAPI.GetRequest(RestAPI.GetURL("extendfacetoken"), "POST", form, false);

                webRequest.OnConnectionSucceeded += (web) =>
                {
                    // The response is flattened by stripping quotes, backslashes and braces, then
                    // split on commas. For example, a body shaped like
                    // {"access_token":"abc","x":"y","expires_in":3600} becomes
                    // access_token:abc,x:y,expires_in:3600. This relies on the token being the
                    // first field and expires_in the third.
                    string result = web.GetResult().Replace("\"", string.Empty)
                    .Replace(@"\", string.Empty)
                    .Replace(@"{", string.Empty)
                    .Replace(@"}", string.Empty);

                    string[] strings = result.Split(',');

                    string token = strings[0].Replace("access_token:", string.Empty);
                    string timeString = strings[2].Replace("expires_in:", string.Empty);

                    UnityEngine.Debug.Log(string.Format("New Token received, Expire String: {0}", timeString));

                    int time = Int32.Parse(timeString);

                    // expires_in is counted in seconds from now, in UTC to match the other expiry
                    // checks.
                    DateTime expirationDate = DateTime.UtcNow.AddSeconds(time);

                    dbgRetrievedFacebookTokenOnline = true;

                    //Recreate Facebook Token object for UserHandler and underlying SDK
                    AccessToken.CurrentAccessToken = new AccessToken(token, facebookAccessToken.userId, expirationDate, facebookAccessToken.permissions, facebookAccessToken.lastRefresh);
                    // The rebuilt token is marked long-lived and saved, so later launches skip
                    // this exchange.
                    facebookAccessToken = new ModifiedFacebookAccessToken(AccessToken.CurrentAccessToken, true);

                    SaveFacebookToken();
                    callback();
                };
                webRequest.SendRequest();
            }
            else
            {
                callback();
            }
        }
        else
        {
            // No callback is invoked on this path, so Connect's chain stops.
            UnityEngine.Debug.Log("Tried to extend facebook token, but no facebook token was found. " + AccessToken.CurrentAccessToken);
        }
    }

    private static void GetFacebookUsers(System.Action callback)
    {
        if (!friendsRetrieved)
        {
            // Any permission containing user_friends starts the friends request. With no such
            // permission, nothing is sent and callback is not called.
            foreach (string permission in AccessToken.CurrentAccessToken.Permissions)
            {
                if (permission.Contains("user_friends"))
                {
                    FB.API(string.Format("/{0}/friends?redirect=false", AccessToken.CurrentAccessToken.UserId), HttpMethod.GET, result => CreateFriendsFromIds(result, callback));
                    UnityEngine.Debug.Log(AccessToken.CurrentAccessToken.UserId);
                }
            }
        }
        else
        {
            callback();
        }
    }

    private static bool friendsRetrieved = false;
    private static int friendsLeftToUpdate = 0;
    private static void CreateFriendsFromIds(IGraphResult result, Action callback)
    {
        if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
        {
            // The graph response's data list holds one dictionary per friend, each with a string
            // id.
            List<object> userData = result.ResultDictionary["data"] as List<object>;

            for (int i = 0; i < userData.Count; i++)
            {
                var user = userData[i] as Dictionary<string, object>;

                long id = long.Parse(user["id"] as string);

                User friend = new User(id);

                SetProfilePhoto(friend);

                // Dictionary.Add throws on a repeated id. The friendsRetrieved flag keeps this
                // loop from running twice in one session.
                friends.Add(id, friend);
            }

            friendsRetrieved = true;

            // Makes sure player is set before listeners of FB_USERS_UPDATED read Rank.
            if (player == null)
            {
                SetPlayer(AccessToken.CurrentAccessToken.UserId);
            }

            MSGer.Post<MSGS.FB_USERS_UPDATED>(msg => { });

            callback();
        }
        else
        {
            DEBUG_MSG("ERROR GETTING FRIENDS");
            UnityEngine.Debug.Log(result.RawResult);
        }
    }

    private static void SetProfilePhoto(User user)
    {
        FB.API("/" + user.id.ToString() + "/picture?redirect=false", HttpMethod.GET, result =>
        {
            if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
            {
                IDictionary pdata = result.ResultDictionary["data"] as IDictionary;
                string fbProfilePicUrl = pdata["url"] as string;

                // The IEnumerable is driven through the coroutine wrapper; the portrait is
                // assigned only after the download finishes.
                CoroutineWrapperExt.CreateWrapper(DownloadProfilePic(fbProfilePicUrl, (spr) => user.Portrait = spr)).Start();
            }
            else
            {
                UnityEngine.Debug.Log(result.RawResult);
            }
        });
    }

    static IEnumerable DownloadProfilePic(string url, Action<Sprite> callback)
    {
        WWW www = new WWW(url);
        // Yielding the WWW suspends the coroutine until the download completes.
        yield return www;
        Texture2D tex = www.texture;
        // The sprite covers the whole texture with a centred pivot.
        callback(Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)));
    }
    #endregion
    #region REST
    private static void GetRestToken(System.Action callback)
    {
        // A missing or expired REST token is replaced through the convert_token grant, using the
        // current Facebook token string as proof of login.
        if (RestAPI.CurrentRestToken == null || RestAPI.CurrentRestToken.IsExpired)
        {
            if (RestAPI.CurrentRestToken == null) UnityEngine.Debug.Log("No rest token, requesting new");
            else if (RestAPI.CurrentRestToken.IsExpired) UnityEngine.Debug.Log("Rest token expired, requesting new");

            // These checks only log; the form below still reads TokenString from the same object.
            if (AccessToken.CurrentAccessToken == null)
            {
                UnityEngine.Debug.LogError("AccessToken.CurrentAccessToken is null, retrieved token this session: " + dbgRetrievedFacebookTokenOnline);
            }

            if (string.IsNullOrEmpty(AccessToken.CurrentAccessToken.TokenString))
            {
                UnityEngine.Debug.LogError("AccessToken.CurrentAccessToken.TokenString is null or empty, retrieved token this session: " + dbgRetrievedFacebookTokenOnline);
            }

            WWWForm form = new WWWForm();
            form.AddField("grant_type", "convert_token");
            form.AddField("client_id", "YOUR_CLIENT_ID");
            form.AddField("client_secret", "YOUR_CLIENT_SECRET");
            form.AddField("backend", "facebook");
            form.AddField("token", AccessToken.CurrentAccessToken.TokenString);

            WebRequest webRequest = RestAPI.GetRequest(RestAPI.GetURL("convert_token"), "POST", form, false);

            webRequest.OnConnectionSucceeded = new Action<WebRequest>((obj) =>
            {
                JSONNode response = obj.GetJSONResult;
                // An error field in the response ends the chain without calling callback.
                if(!string.IsNullOrEmpty(response["error"]))
                {
                    UnityEngine.Debug.LogError(obj.GetResult());
                    return;
                }
                RestToken token = new RestToken
                {
                    access_token = response["access_token"],
                    refresh_token = response["refresh_token"],
                    scope = response["scope"],
                    token_type = response["token_type"],
                    expiration_date = DateTime.UtcNow.AddSeconds(response["expires_in"].AsDouble - 10)
                };

                // The token is loaded into RestAPI before it is saved, because SaveRestToken
                // serialises RestAPI.CurrentRestToken.
                RestAPI.LoadToken(token);

                SaveRestToken();

                callback();
            });

            webRequest.SendRequest();
        }
        else if (RestAPI.CurrentRestToken.IsExpired)
        {
            RefreshRestToken(callback);
        }
        else
        {
            callback();
        }
    }

    private static void RefreshRestToken(System.Action callback)
    {
        if (RestAPI.CurrentRestToken == null)
        {
            UnityEngine.Debug.LogError("RestAPI.currentRestToken is null, retrieved token this session: " + dbgRetrievedFacebookTokenOnline);
            UnityEngine.Debug.Log("Loaded token:\n" + Serializer.ToJSON<RestToken>(RestAPI.CurrentRestToken));
        }
        if (string.IsNullOrEmpty(RestAPI.CurrentRestToken.refresh_token))
        {
            UnityEngine.Debug.LogError("RestAPI.currentRestToken.refresh_token is null or empty, retrieved token this session: " + dbgRetrievedFacebookTokenOnline);
        }


        WWWForm form = new WWWForm();
        // Exchanges the stored refresh token for a new access/refresh pair, with the same
        // 10-second early expiry as in GetRestToken.
        form.AddField("grant_type", "refresh_token");
        form.AddField("client_id", "YOUR_CLIENT_ID");
        form.AddField("client_secret", "YOUR_CLIENT_SECRET");
        form.AddField("refresh_token", RestAPI.CurrentRestToken.refresh_token);

        WebRequest webRequest = RestAPI.GetRequest(RestAPI.GetURL("refresh_token"), "POST", form, false);

        webRequest.OnConnectionSucceeded += (web) =>
        {
            JSONNode response = web.GetJSONResult;
            UnityEngine.Debug.LogError("New rest token received");
            RestToken token = new RestToken
            {
                access_token = response["access_token"],
                refresh_token = response["refresh_token"],
                scope = response["scope"],
                token_type = response["token_type"],
                expiration_date = DateTime.UtcNow.AddSeconds(response["expires_in"].AsDouble - 10)
            };

            RestAPI.LoadToken(token);

            SaveRestToken();

            callback();
        };
        webRequest.SendRequest();
    }

    private static void GetFriendScores()
    {
        // Sends one GET per friend in parallel; each reply is matched back to its friend by RowKey
        // in UserScoreReceived, so the order of replies does not matter.
        long[] ids = friends.Keys.ToArray();
        if(ids.Length > 0)
        {
            for(int i = 0; i < ids.Length; i++)
            {
                WebRequest webRequest = RestAPI.GetRequestWithJSON(string.Format(tableURL, ids[i]), "GET", false);
            
                webRequest.OnConnectionSucceeded += UserScoreReceived;
                webRequest.OnConnectionFailed += () => UnityEngine.Debug.Log("Webrequest failed");
                webRequest.OnConnectionCancelled += () => UnityEngine.Debug.Log("Webrequest cancelled");
                webRequest.OnConnectionTimedOut += () => UnityEngine.Debug.Log("Webrequest timed out");
                webRequest.timeoutMax = 10f;

                webRequest.SendRequest();
            }
        }

        // With no friends there are no replies to trigger the update message, so it is posted
        // here, once the player is ready.
        if(friends.Count == 0)
        {
            if(player.Ready)
            {
                MSGer.Post<MSGS.FB_USERS_UPDATED>(msg => { });
            }
            else
            {
                player.OnReady += () =>
                {
                    MSGer.Post<MSGS.FB_USERS_UPDATED>(msg => { });
                };
            }
        }
    }

    private static void UserScoreReceived(WebRequest webRequest)
    {
        JSONNode row = webRequest.GetJSONResult;
        if(row != null)
        {
            User user;
            // Rows whose RowKey is not a known friend id are ignored.
            if(friends.TryGetValue(row["RowKey"].AsLong, out user))
            {
                // Each received score marks the rank dirty and notifies listeners, so the board
                // can refresh once per friend.
                user.Score = row["score"].AsFloat;
                _rankDirty = true;
                MSGer.Post<MSGS.FB_USERS_UPDATED>(msg => { });
            }
        }
    }
    #endregion
    #region Rewards
    /// <summary>
    /// Permissions asked for on a fresh login. public_profile gates profile photos and user_friends
    /// gates the friends request.
    /// </summary>
    static List<string> readPerms = new List<string>() { "public_profile", "user_friends" };

    public static RewardTiers facebookRewardTier = RewardTiers.LimitedEdition;
    static int premiumCurrencyReward = 135;
    static int freeCurrencyReward = 5000;

    public static string GetFacebookRewardMessage
    {
        get
        {
            // Produces text like "+5000<coin> +135<gem>", with the inline icons taken from
            // TmproIDRef.
            return string.Format("+{0}{1} +{2}{3}", freeCurrencyReward, TmproIDRef.InlineString(TmproID.Coin), premiumCurrencyReward, TmproIDRef.InlineString(TmproID.Gem));
        }
    }

    private static void ClaimReward(System.Action callback)
    {
        var playerData = global::Main.Instance.PlayerData;
        // The flag is set and a save is requested, so the currencies and popup are granted only
        // once per player data.
        if (!playerData.ClaimedFacebookReward)
        {
            playerData.FreeCurrency += freeCurrencyReward;
            playerData.PremiumCurrency += premiumCurrencyReward;

            MSGer.Post<MSGS.REWARD_GAINED>(msg => msg.reward = EntityFactory.Reward.CreateRewardFromTier(facebookRewardTier));
            MSGer.Post<MSGS.GUI_OPEN_POPUP>(msg => msg.popupToOpen = PopupWindowType.RewardScreen);

            playerData.ClaimedFacebookReward = true;
            MSGer.Post<MSGS.PLAYER_SAVE>(msg => { });

            Debug.Log("POPULATE RANKS");
        }
        // Called whether or not a reward was granted, so Connect always reaches its final callback
        // from here.
        callback();
    }

    #endregion

    /// <summary>
    /// The body is empty, so calls to it produce no output.
    /// </summary>
    private static void DEBUG_MSG(string msg)
    {
    }
}
