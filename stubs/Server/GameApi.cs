// Stand-in for the game's backend (surfatron.example) and its score table (scores.example): tokens, item connections and scores kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

public static partial class BackendServer
{
    static readonly Dictionary<string, List<JObject>> connections = new Dictionary<string, List<JObject>>();
    static readonly Dictionary<string, JObject> rows = new Dictionary<string, JObject>();
    static readonly Random random = new Random(1); // seeded: a run hands out the same connection ids each time

    static string Game(string method, string[] path, Dictionary<string, string> form, out int code)
    {
        string[] token;
        List<JObject> items = null;
        string id = path.Length > 1 ? path[1] : null;
        if (id != null) connections.TryGetValue(id, out items);
        code = 200;
        switch (method + " " + (path.Length > 0 ? path[0] : ""))
        {
            case "POST auth":
                // OAuth2 grants: a Facebook token converted (auth/convert-token/) or a refresh token renewed (auth/token).
                token = id == "convert-token" && Get(form, "grant_type") == "convert_token" && Get(form, "backend") == "facebook" ? Check(Get(form, "token"), "fb")
                    : id == "token" && Get(form, "grant_type") == "refresh_token" ? Check(Get(form, "refresh_token"), "refresh") : null;
                if (token == null) return Json(new JObject { { "error", "invalid_grant" } }, 400, out code);
                return Json(new JObject { { "access_token", Issue("rest", token[1], "read.write", 36000) }, { "expires_in", 36000 }, { "token_type", "Bearer" },
                    { "scope", "read write" }, { "refresh_token", Issue("refresh", token[1], "", 30 * 86400) } });
            case "POST extendfacetoken":
                token = Check(Get(form, "tokenstring"), "fb");
                if (token == null) return GraphError("Invalid OAuth access token.", 190, out code);
                return Json(new JObject { { "access_token", Issue("fb", token[1], token[2], 5184000) }, { "token_type", "bearer" }, { "expires_in", 5184000 } });
            case "POST openconnection":
                if (Get(form, "priv_id") == null) break;
                do id = random.Next(100000, 1000000).ToString(); while (connections.ContainsKey(id));
                connections[id] = new List<JObject>();
                return Json(new JObject { { "id", id }, { "priv_id", form["priv_id"] } }, 201, out code);
            case "GET openconnection":
                return items == null ? NotFound(out code) : Json(new JObject { { "id", id } });
            case "GET fetchitems":
                return items == null ? NotFound(out code) : Json(new JArray(items.Select(x => new JObject(x))));
            case "PUT setitems":
                // An item takes the place of the connection's item of the same type; the one it replaces is named in the answer.
                if (items == null) return NotFound(out code);
                if (Get(form, "item") == null || Get(form, "itemname") == null) break;
                var old = items.FirstOrDefault(x => (string)x["item"] == form["item"]);
                items.Remove(old);
                items.Add(new JObject { { "item", form["item"] }, { "itemname", form["itemname"] } });
                var all = new JArray(items.Select(x => new JObject(x)));
                if (old != null) all.Last["replacedItem"] = old["itemname"];
                return Json(all);
            default:
                return NotFound(out code);
        }
        return Json(new JObject { { "error", "invalid_request" } }, 400, out code);
    }

    static string NotFound(out int code)
    {
        return Json(new JObject { { "detail", "Not found." } }, 404, out code);
    }

    // The score table: an entity per table, partition and row, replaced by PUT and read by GET.
    static string Scores(string method, string path, string body, out int code)
    {
        var m = Regex.Match(path, @"^/\w+\(PartitionKey='(.*)',RowKey='(.*)'\)$");
        JObject row;
        code = 200;
        if (m.Success && method == "PUT")
        {
            rows[m.Value] = row = JObject.Parse(body);
            row["PartitionKey"] = m.Groups[1].Value;
            row["RowKey"] = m.Groups[2].Value;
            return Json(row);
        }
        if (m.Success && method == "GET" && rows.TryGetValue(m.Value, out row)) return Json(row);
        return Json(new JObject { { "odata.error", new JObject { { "code", "ResourceNotFound" }, { "message", new JObject { { "value", "The specified resource does not exist." } } } } } }, 404, out code);
    }
}
