// Stand-in for the game's backend and score table (the surfatron.example and scores.example URLs) and for Facebook's Graph API: answers in process.
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class BackendServer
{
    static readonly object sync = new object();
    static readonly byte[] key = Encoding.UTF8.GetBytes("surfatron backend stand-in");

    // Answers one request handed over by the web-request stand-in; responseCode 0 and a null body mean no connection.
    public static string Handle(string method, string url, byte[] body, out long responseCode)
    {
        Uri uri;
        responseCode = 0;
        if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) return null;
        string[] path = uri.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        string text = body == null ? "" : Encoding.UTF8.GetString(body);
        int code;
        string answer;
        lock (sync)
        {
            try
            {
                switch (uri.Host)
                {
                    case "surfatron.example": answer = Game(method, path, Fields(text), out code); break;
                    case "scores.example": answer = Scores(method, Uri.UnescapeDataString(uri.AbsolutePath), text, out code); break;
                    case "graph.facebook.com": answer = Graph(path, Fields(uri.Query.TrimStart('?')), out code); break;
                    default: return null;
                }
            }
            catch (JsonException e)
            {
                answer = Json(new JObject { { "error", e.Message } }, 400, out code);
            }
        }
        responseCode = code;
        return answer;
    }

    // The fields of a url-encoded form or of a flat JSON object.
    static Dictionary<string, string> Fields(string text)
    {
        var fields = new Dictionary<string, string>();
        if (text.TrimStart().StartsWith("{"))
            foreach (var p in JObject.Parse(text).Properties()) fields[p.Name] = (string)p.Value;
        else
            foreach (string pair in text.Split('&'))
            {
                int i = pair.IndexOf('=');
                if (i > 0) fields[WebUtility.UrlDecode(pair.Substring(0, i))] = WebUtility.UrlDecode(pair.Substring(i + 1));
            }
        return fields;
    }

    static string Get(Dictionary<string, string> fields, string name)
    {
        string value;
        return fields.TryGetValue(name, out value) ? value : null;
    }

    static string Json(JToken token)
    {
        return token.ToString(Formatting.None);
    }

    static string Json(JToken token, int status, out int code)
    {
        code = status;
        return Json(token);
    }

    // Tokens carry their kind, user, scope ('.'-joined) and expiry, signed by this server, so a token stays valid after a restart.
    static string Issue(string kind, string user, string scope, long seconds)
    {
        string t = kind + "-" + user + "-" + scope + "-" + (DateTimeOffset.UtcNow.ToUnixTimeSeconds() + seconds) + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        return t + "-" + Sign(t);
    }

    // [kind, user, scope, expiry, nonce, signature] of an unexpired token of this kind that this server issued, else null.
    static string[] Check(string token, string kind)
    {
        string[] p = (token ?? "").Split('-');
        return p.Length == 6 && p[0] == kind && Sign(token.Substring(0, token.LastIndexOf('-'))) == p[5]
            && long.Parse(p[3]) > DateTimeOffset.UtcNow.ToUnixTimeSeconds() ? p : null;
    }

    static string Sign(string s)
    {
        return BitConverter.ToString(HMACSHA256.HashData(key, Encoding.UTF8.GetBytes(s)), 0, 8).Replace("-", "").ToLowerInvariant();
    }
}
