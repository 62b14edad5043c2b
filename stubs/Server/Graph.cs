// Stand-in for Facebook's Graph API (graph.facebook.com): logins, friends (the other users it knows) and profile pictures.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class BackendServer
{
    // Facebook user id -> the permissions granted ('.'-joined).
    static readonly Dictionary<string, string> users = new Dictionary<string, string>();
    const int FacebookTokenSeconds = 7200;

    public static string FacebookLogin(string userId, IEnumerable<string> permissions, out DateTime expires)
    {
        expires = DateTime.UtcNow.AddSeconds(FacebookTokenSeconds);
        lock (sync)
        {
            users[userId] = string.Join(".", permissions);
            return Issue("fb", userId, users[userId], FacebookTokenSeconds);
        }
    }

    static string Graph(string[] path, Dictionary<string, string> query, out int code)
    {
        string[] token = Check(Get(query, "access_token"), "fb");
        if (token != null) users[token[1]] = token[2];
        code = 200;
        // Every picture is one fixed image, not the user's profile photo as on the Graph API.
        if (path.Length == 2 && path[1] == "picture")
        {
            if (Get(query, "redirect") == "false")
                return Json(new JObject { { "data", new JObject { { "height", 50 }, { "is_silhouette", true }, { "url", Facebook.Unity.FB.GraphUrl + "/" + path[0] + "/picture" }, { "width", 50 } } } });
            return "P3\n1 1\n255\n128 128 128\n";
        }
        if (path.Length == 2 && path[1] == "friends")
        {
            if (token == null || (path[0] != "me" && path[0] != token[1])) return GraphError("Invalid OAuth access token.", 190, out code);
            // Any other known user who granted user_friends is listed, where the Graph API lists
            // only actual friends who use the app.
            var friends = token[2].Split('.').Contains("user_friends")
                ? users.Where(u => u.Key != token[1] && u.Value.Split('.').Contains("user_friends")).Select(u => new JObject { { "id", u.Key } }) : Enumerable.Empty<JObject>();
            return Json(new JObject { { "data", new JArray(friends) } });
        }
        return GraphError("Unsupported get request.", 100, out code);
    }

    static string GraphError(string message, int graphCode, out int code)
    {
        return Json(new JObject { { "error", new JObject { { "message", message }, { "type", "OAuthException" }, { "code", graphCode } } } }, 400, out code);
    }
}
