/*
 * Talks to a REST item server and turns its replies into game messages. Message listeners and a
 * key binding registered at start-up drive one shared webRequest: AttemptConnection opens a
 * session for an ID, stores it in connectedID when the server knows it, and then calls GetItems.
 * SendEntity uploads one entity's item under that stored ID. Replies from both the fetch and the
 * upload go through UpdateView, which maps item names back to entities and broadcasts them.
 * RestAPI builds the UnityWebRequest objects from named URLs in urlMapper, which needs an entry
 * for every model name a caller asks for.
 */
using System.Collections.Generic;
using UnityEngine;
using IXVELIX.Messages;
using SimpleJSON;
using EntityFactory.RRItems;

/// <summary>
/// All four request methods check the shared webRequest first, so only one request runs at a time
/// and a call made while one is active is dropped, not queued.
/// </summary>
[InitializeClass(-2)]
public static class RRGameConnection
{
    /// <summary>
    /// Status text posted to listeners when the transport fails in AttemptConnection or SendEntity.
    /// </summary>
    const string failedConnection = "Connection Failed";
    public static WebRequest webRequest;
    /// <summary>
    /// Empty means no session, and GetItems and SendEntity then do nothing. It is set only after a
    /// reply other than 404 in AttemptConnection and cleared on a 404; a transport failure leaves
    /// any earlier value in place.
    /// </summary>
    static string connectedID = string.Empty;

    [InitializeMethod]
    public static void Initialize()
    {
        MSGer.AddListener<MSGS.RR_CHECK_CONNECTION>(AttemptConnection);
        MSGer.AddListener<MSGS.RR_ENTITY_SEND>(SendEntity);
        // Releasing L in the "default" binding set asks the server to create a connection.
        InputBinding.BindKeyRelease("default", KeyCode.L, CreateConnection);
    }

    /// <summary>
    /// Initiate a connection with the RR_Server to get the items to be displayed
    /// </summary>
    /// <param name="msg"></param>
    public static void AttemptConnection(MSGS.RR_CHECK_CONNECTION msg)
    {
        if (webRequest == null || !webRequest.IsRequestActive)
        {
            // The one-argument GetURL adds no separator, so the ID and a trailing slash are
            // appended here: a mapped value "base/" with ID "abc" gives "base/abc/".
            webRequest = RestAPI.GetRequest(RestAPI.GetURL("openconnection") + msg.connectionID + "/", "GET");
            webRequest.OnConnectionFailed += () =>
            {
                PostResponse(false, failedConnection);
            };
            webRequest.OnConnectionSucceeded += (WebRequest respondingWebRequest) =>
            {
                // Only 404 is read as an unknown ID; any other response code that reaches this
                // callback is accepted and stored as the session.
                if (respondingWebRequest.request.responseCode != 404)
                {
                    connectedID = msg.connectionID;
                    PostResponse(true, "Connected to: " + connectedID);
                    // connectedID was set just above, so GetItems passes its session check and
                    // fetches the items for this ID.
                    GetItems(msg.connectionID);
                }
                else
                {
                    connectedID = string.Empty;
                    PostResponse(false, "Could not find ID");
                }
            };
            webRequest.SendRequest();
        }
        else
        {
            Debug.Log("Did not initate connection attempt because a request were already active");
        }
    }

    /// <summary>
    /// Get items from the server
    /// </summary>
    /// <param name="itemID"></param>
    public static void GetItems(string itemID)
    {
        // With no session nothing is requested and nothing is logged.
        if (!string.IsNullOrEmpty(connectedID))
        {
            // There is no else branch here, so a fetch attempted while another request is active
            // is skipped without a log.
            if (webRequest == null || !webRequest.IsRequestActive)
            {
                webRequest = RestAPI.GetRequest(RestAPI.GetURL("fetchitems") + itemID + "/", "GET");
                webRequest.OnConnectionFailed += () =>
                {
                    Debug.Log("Item fetch failed");
                };
                webRequest.OnConnectionSucceeded += (WebRequest respondingWebRequest) =>
                {
                    // The reply is handed to UpdateView, which reads it as an array of item
                    // records.
                    UpdateView(respondingWebRequest.GetJSONResult);
                };
                webRequest.SendRequest();
            }
        }
    }

    /// <summary>
    /// Send an entity to the RR_Server and inform everyone about all the entities that were uploaded
    /// </summary>
    /// <param name="inc_msg"></param>
    public static void SendEntity(MSGS.RR_ENTITY_SEND inc_msg)
    {
        if (!string.IsNullOrEmpty(connectedID))
        {
            // With no session the entity is not sent and nothing is logged; only the busy case
            // logs below.
            if (webRequest == null || !webRequest.IsRequestActive)
            {
                Entity entity = inc_msg.entity;
                RRItemComponent itemComponent = entity.GetComponent<RRItemComponent>();
                JSONClass body = new JSONClass();
                // The body carries the item type's string form under "item" and the component's
                // uniqueID under "itemname".
                body["item"] = itemComponent.itemType.ToString();
                body["itemname"] = itemComponent.uniqueID;
                // The two-argument GetURL inserts the session: mapped value + "/" + connectedID +
                // "/".
                webRequest = RestAPI.GetRequest(RestAPI.GetURL("setitems", connectedID), "PUT", body.ToString());
                webRequest.OnConnectionFailed += () =>
                {
                    PostResponse(false, failedConnection);
                };
                webRequest.OnConnectionSucceeded += (WebRequest respondingWebRequest) =>
                {
                    // The server's reply refreshes the uploaded list first; the sent entity then
                    // loses one from its quantity, and only after a successful reply.
                    UpdateView(respondingWebRequest.GetJSONResult);
                    entity.Messager.PostMessage<MSGS.RR_ITEM_QUANTIY_DELTA>((msg) =>
                    {
                        msg.delta = -1;
                    });
                };
                webRequest.SendRequest();
            }
            else
            {
                Debug.Log("Did not initate item fetch");
            }
        }
    }

    /// <summary>
    /// Use when we continue the game to enumrate trough the database items to add all the needed RRitems
    /// </summary>
    /// <param name="jsonNode"></param>
    public static void UpdateView(JSONNode jsonNode)
    {

        // Entities are looked up by the names the server returns; a name missing from this
        // dictionary is skipped without error.
        Dictionary<string, Entity> RRItems = EntityFactory.RRItems.RRItems.itemDic;
        List<Entity> entities = new List<Entity>();
        JSONArray parsedItems = jsonNode.AsArray;
        for (int i = 0; i < parsedItems.Count; i++)
        {
            Entity entity;
            // Each record gives "itemname", the uploaded item to list, and an optional
            // "replacedItem", an item returned to the inventory.
            string itemName = parsedItems[i]["itemname"];
            //Update the shop
            if (RRItems.TryGetValue(itemName, out entity))
                entities.Add(entity);                

            //Update inventory
            itemName = parsedItems[i]["replacedItem"];
            // A replaced item adds one to its entity's quantity. For the reply [{itemname:"a",
            // replacedItem:"b"}], "a" goes into the broadcast list and "b" gets +1.
            if (!string.IsNullOrEmpty(itemName) && RRItems.TryGetValue(itemName, out entity))
            {
                entity.Messager.PostMessage<MSGS.RR_ITEM_QUANTIY_DELTA>((msg) =>
                {
                    msg.delta = 1;
                });
            }
        }
        // Posted once after the loop, even when no names matched and the list is empty.
        MSGer.Post<MSGS.RR_UPDATE_UPLOADED_CONTENT>((msg) =>
        {
            msg.entities = entities;
        });
    }

    /// <summary>
    /// Try to create a secret that can be used to send more items.
    /// </summary>
    public static void CreateConnection()
    {
        if (webRequest == null || !webRequest.IsRequestActive)
        {
            // The connection request is sent as a form POST; the reply is only logged, and
            // connectedID is not changed.
            WWWForm form = new WWWForm();
            form.AddField("priv_id", 12345);
            webRequest = RestAPI.GetRequest(RestAPI.GetURL("openconnection"), "POST", form);
            webRequest.OnConnectionFailed += () =>
            {
                Debug.Log("Failed to create a connection");
            };
            webRequest.OnConnectionSucceeded += (WebRequest respondingWebRequest) =>
            {
                Debug.Log("Item fetch Succese: " + respondingWebRequest.GetJSONResult.ToString());
            };
            webRequest.SendRequest();
        }
        else
        {
            Debug.Log("Did not initate item fetch");
        }
    }
    /// <summary>
    /// Posts one RR_CONNECTION_STATUS_UPDATED message carrying the flag and text for listeners to
    /// show.
    /// </summary>
    private static void PostResponse(bool status, string message)
    {
        MSGer.Post<MSGS.RR_CONNECTION_STATUS_UPDATED>((out_msg) =>
        {
            out_msg.isConnected = status;
            out_msg.message = message;
        });
    }
}
/// <summary>
/// Builds WebRequest wrappers but never sends them; callers attach handlers and call SendRequest.
/// </summary>
public class RestAPI
{
    public static Dictionary<string, string> urlMapper = new Dictionary<string, string>();
    private static RestToken currentRestToken;

    public static RestToken CurrentRestToken
    {
        get
        {
            return currentRestToken;
        }
        set
        {
            currentRestToken = value;
        }
    }

    public static string GetURL(string modelName)
    {
        // Uses the dictionary indexer, so an unmapped name throws KeyNotFoundException.
        return urlMapper[modelName];
    }

    public static string GetURL(string modelName, int pk)
    {
        return GetURL(modelName, pk.ToString());
    }

    public static string GetURL(string modelName, string pk)
    {
        // For example, GetURL("setitems", "42") returns the mapped value followed by "/42/".
        return urlMapper[modelName] + "/" + pk + "/";
    }

    public static WebRequest GetRequest(string url, string requestMethod, bool requiresAuthentication = false)
    {
        // No body is given, so no upload handler is attached.
        UnityEngine.Networking.UnityWebRequest unityWebRequest = CreateUnityWebRequest(url, requestMethod, null, requiresAuthentication);
        return CreateWebRequestObject(unityWebRequest);
    }

    //Get a response with an explicit jsonheader
    public static WebRequest GetRequestWithJSON(string url, string requestMethod, bool requiresAuthentication = false)
    {
        UnityEngine.Networking.UnityWebRequest unityWebRequest = CreateUnityWebRequest(url, requestMethod, null, requiresAuthentication);
        // The Accept header is the only difference from the plain GetRequest above.
        unityWebRequest.SetRequestHeader("Accept", "application/json;odata=nometadata");

        return CreateWebRequestObject(unityWebRequest);
    }

    public static WebRequest GetRequest(string url, string requestMethod, string data, bool requiresAuthentication = false)
    {
        // The string is encoded as UTF-8 and sent as JSON, so callers pass a serialised JSON
        // string.
        var unityWebRequest = CreateUnityWebRequest(url, requestMethod, System.Text.Encoding.UTF8.GetBytes(data), requiresAuthentication);
        unityWebRequest.SetRequestHeader("Content-Type", "application/json");

        return CreateWebRequestObject(unityWebRequest);
    }

    public static WebRequest GetRequest(string url, string requestMethod, WWWForm form, bool requiresAuthentication = false)
    {
        // Sends the form's encoded bytes; no Content-Type header is set in this method.
        UnityEngine.Networking.UnityWebRequest unityWebRequest = CreateUnityWebRequest(url, requestMethod, form.data, requiresAuthentication);

        return CreateWebRequestObject(unityWebRequest);
    }

    public static WebRequest GetRequest(string url, string requestMethod, byte[] rawData, bool requiresAuthentication = false)
    {
        UnityEngine.Networking.UnityWebRequest unityWebRequest = CreateUnityWebRequest(url, requestMethod, rawData, requiresAuthentication);

        return CreateWebRequestObject(unityWebRequest);
    }

    /// <summary>
    /// Every request gets a buffering download handler so the reply body can be read afterwards; an
    /// upload handler is added only when there is data.
    /// </summary>
    private static UnityEngine.Networking.UnityWebRequest CreateUnityWebRequest(string url, string requestMethod, byte[] rawData, bool requiresAuthentication)
    {
        var unityWebRequest = new UnityEngine.Networking.UnityWebRequest(url, requestMethod);
        UnityEngine.Networking.DownloadHandler downloadHandler = new UnityEngine.Networking.DownloadHandlerBuffer();

        if (rawData != null)
        {
            unityWebRequest.uploadHandler = new UnityEngine.Networking.UploadHandlerRaw(rawData);
        }

        // Sending a body with GET only logs a warning here; the upload handler set above stays on
        // the request.
        if (requestMethod == "GET" && rawData != null)
        {
            UnityEngine.Debug.LogWarning("You are adding data to a GET request which is not possible");
        }

        if (requiresAuthentication)
        {
            if (CurrentRestToken != null)
            {
                unityWebRequest.SetRequestHeader("Authorization", "Bearer " + CurrentRestToken.access_token);
            }
            else
            {
                // A missing token is only logged, and the request goes on without an Authorization
                // header.
                UnityEngine.Debug.LogError("Could not set authorization parameters because no Rest token is loaded");
            }
        }
        unityWebRequest.downloadHandler = downloadHandler;
        return unityWebRequest;
    }

    public static void LoadToken(RestToken restToken)
    {
        CurrentRestToken = restToken;
    }

    private static WebRequest CreateWebRequestObject(UnityEngine.Networking.UnityWebRequest unityWebRequest)
    {
        var webRequest = new WebRequest();
        webRequest.request = unityWebRequest;

        return webRequest;
    }
}
[InitializeClass(-1)]
public class RestConnection
{
    [InitializeMethod]
    public static void Initialize()
    {
        // Releasing T in the "default" set adds a random item, which gives test items to upload.
        InputBinding.BindKeyRelease("default", KeyCode.T, DebugCreateRRItem);
    }

    public static void DebugCreateRRItem()
    {
        EntityFactory.RRItems.RRItems.AddRandomItem();
    }


    public static void DebugCreate()
    {
        JSONNode postData = new JSONClass();
        postData["priv_id"] = 12345.ToString();
        WebRequest webRequest = RestAPI.GetRequest(RestAPI.GetURL("openconnection"), "POST", postData.ToString());
        // Plain assignment replaces any success handler already on the request.
        webRequest.OnConnectionSucceeded = (returnRequest) =>
        {
            Debug.Log(returnRequest.GetJSONResult);
        };
        Debug.Log(postData.ToString());
        webRequest.SendRequest();
    }

    public static void DebugFetch()
    {
        WebRequest webRequest = RestAPI.GetRequest(RestAPI.GetURL("fetchitems"), "DELETE");
        webRequest.request.SetRequestHeader("Authorization", "YOUR_CONNECTION_ID:YOUR_SECRET");
        webRequest.OnConnectionSucceeded = (returnRequest) =>
        {
            Debug.Log(returnRequest.GetJSONResult);
        };
        webRequest.SendRequest();
    }

    public static void PopulateData()
    {
        JSONNode jsonBody = new JSONClass();
        jsonBody["item"] = "weapon";
        jsonBody["itemname"] = "rapid_fire";
        Debug.Log(jsonBody);
        // Uses the int overload of GetURL, which turns the number into the path segment.
        WebRequest webRequest = RestAPI.GetRequest(RestAPI.GetURL("setitems", 463794), "PUT", jsonBody.ToString());
        webRequest.OnConnectionSucceeded = (returnRequest) =>
        {
            Debug.Log(returnRequest.GetResult());
        };
        webRequest.SendRequest();
    }
}
[System.Serializable]
public class RestToken
{
    /// <summary>
    /// The SaveLocal fields hold the bearer token pieces; access_token is what
    /// CreateUnityWebRequest puts in the Authorization header.
    /// </summary>
    [SaveLocal] public string access_token;
    [SaveLocal] public string token_type;
    [SaveLocal] public System.DateTime expiration_date;
    [SaveLocal] public string refresh_token;
    [SaveLocal] public string scope;

    public bool IsExpired
    {
        get
        {
            // Compares with UtcNow, so expiration_date must be in UTC: a token ending at 10:00 UTC
            // reads as expired at 10:01 UTC.
            return this.expiration_date < System.DateTime.UtcNow;
        }
    }
}
[System.AttributeUsage(System.AttributeTargets.Class)]
public class SyncClass : System.Attribute
{

}
[System.AttributeUsage(System.AttributeTargets.Field)]
public class SyncField : System.Attribute
{

}
[System.AttributeUsage(System.AttributeTargets.Field)]
public class SyncDataMember : System.Attribute
{

}
public class SyncModel
{
    /// <summary>
    /// Maps each tracked object to a SyncInfo naming its model.
    /// </summary>
    public Dictionary<object, SyncInfo> syncLibrary = new Dictionary<object, SyncInfo>();

    public void Sync(object item)
    {

    }

    public class SyncInfo
    {
        public string model;
    }
}
/// <summary>
/// Tracks a player's id, portrait and score, and raises OnReady once when all three become valid.
/// </summary>
public class User
{
    /// <summary>
    /// -1 marks an unset id; Ready stays false until a real id is given.
    /// </summary>
    public long id = -1;
    Sprite portrait = ReferenceGetter.GetReference<Sprite>("Dusty/DustyFaceForward");
    float score = -1;
    public System.Action OnUserUpdated;
    public event System.Action OnReady;
    public bool Ready
    {
        get
        {
            // Ready needs a set id, a non-null portrait and a score other than -1.
            return id != -1 && Portrait != null && Score != -1;
        }
    }
    public float Score
    {
        get { return score; }
        set
        {
            // Readiness is read before the change, so OnReady fires only on the step from not
            // ready to ready. With the id set and a portrait loaded, setting Score from -1 to 3
            // fires OnReady and then OnUserUpdated; later changes fire only OnUserUpdated.
            bool isReady = Ready;
            score = value;
            if (!isReady && Ready && OnReady != null)
            {
                OnReady();
                // Clearing the event keeps it from firing again if readiness is lost and then
                // regained.
                OnReady = null;
            }
            if (OnUserUpdated != null)
            {
                OnUserUpdated();
            }
        }
    }

    public Sprite Portrait
    {
        get { return portrait; }
        set
        {
            // Same once-only readiness check as the Score setter, so either property can be the
            // one that completes readiness.
            bool isReady = Ready;
            portrait = value;
            if (!isReady && Ready && OnReady != null)
            {
                OnReady();
                OnReady = null;
            }
            if (OnUserUpdated != null)
            {
                OnUserUpdated();
            }
        }
    }

    public User(long id)
    {
        this.id = id;
    }

    public override string ToString()
    {
        // The score is shown rounded to a whole number by the "0" format.
        return ("id: " + id + " - score: " + Score.ToString("0") + " - ready: " + Ready).Brackets();
    }

}
