// Stand-in for the Facebook SDK for Unity (sign-in): a local user logs in with the permissions asked for; Graph calls are answered by BackendServer.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public const string GraphUrl = "https://graph.facebook.com";

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null && AccessToken.CurrentAccessToken.ExpirationTime > DateTime.UtcNow; }
        }

        static FacebookGameObject plugin;

        // As on a device, the SDK's plugin object hears on a later frame that Init is complete; a second call is only warned about.
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            if (plugin != null)
            {
                Debug.LogWarning("FB.Init() has already been called.  You only need to call this once and only once.");
                return;
            }
            // onHideUnity is ignored here, while the SDK calls it when its own screens hide or
            // show the game.
            plugin = new GameObject("UnityFacebookSDKPlugin").AddComponent<FacebookGameObject>();
            plugin.onInitComplete = onInitComplete;
        }

        class FacebookGameObject : MonoBehaviour
        {
            internal InitDelegate onInitComplete;

            void Update()
            {
                if (IsInitialized) return;
                IsInitialized = true;
                if (onInitComplete != null) onInitComplete();
            }
        }

        /// <summary>
        /// Empty here; the SDK logs an app activation event.
        /// </summary>
        public static void ActivateApp()
        {
        }

        /// <summary>
        /// Logs in at once with every permission granted and none declined, unlike the SDK, which
        /// shows a login dialog the user may cancel or answer with fewer permissions.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // The local user of this device: a Facebook-like numeric id made from its persistentDataPath.
            ulong h = 14695981039346656037;
            foreach (char c in Application.persistentDataPath) h = (h ^ c) * 1099511628211;
            string userId = (100000000000000 + h % 900000000000000).ToString();
            var perms = permissions.ToList();
            DateTime expires;
            string token = BackendServer.FacebookLogin(userId, perms, out expires);
            AccessToken.CurrentAccessToken = new AccessToken(token, userId, expires, perms, DateTime.UtcNow);
            var raw = new JObject { { "access_token", token }, { "user_id", userId }, { "permissions", string.Join(",", perms) },
                { "expiration_timestamp", new DateTimeOffset(expires).ToUnixTimeSeconds() }, { "granted_permissions", new JArray(perms) }, { "declined_permissions", new JArray() } };
            if (callback != null) callback(new Result(new ResultContainer(raw.ToString(Newtonsoft.Json.Formatting.None)), 200, AccessToken.CurrentAccessToken));
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>
        /// Answered in-process by BackendServer, with the callback run before API returns; the SDK
        /// sends an HTTP request and calls back later.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            var token = AccessToken.CurrentAccessToken;
            string url = GraphUrl + query + (token == null ? "" : (query.Contains("?") ? "&" : "?") + "access_token=" + Uri.EscapeDataString(token.TokenString));
            long code;
            string body = BackendServer.Handle(method.ToString(), url, null, out code);
            if (callback != null) callback(new Result(new ResultContainer(body), code, null));
        }
    }

    public class AccessToken
    {
        public AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions, DateTime? lastRefresh)
        {
            TokenString = tokenString;
            UserId = userId;
            ExpirationTime = expirationTime;
            Permissions = permissions;
            LastRefresh = lastRefresh;
        }

        public static AccessToken CurrentAccessToken { get; set; }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }

        public DateTime ExpirationTime { get; private set; }

        public IEnumerable<string> Permissions { get; private set; }

        public DateTime? LastRefresh { get; private set; }
    }
}
