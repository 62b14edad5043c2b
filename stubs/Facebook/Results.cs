// Stand-in for the Facebook SDK for Unity (sign-in): the result types and the handler interfaces that its kept files name.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    internal interface IFacebookCallbackHandler
    {
    }

    internal interface IFacebookResultHandler
    {
    }

    // The raw answer and its JSON as the SDK's MiniJSON gives it: Dictionary<string, object>, List<object>, string, long, double, bool.
    internal class ResultContainer
    {
        public ResultContainer(string result)
        {
            RawResult = result;
            try { Value = Plain(JToken.Parse(result)); } catch (System.Exception) { }
        }

        public string RawResult { get; private set; }

        public object Value { get; private set; }

        static object Plain(JToken t)
        {
            var o = t as JObject;
            if (o != null) return o.Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
            var a = t as JArray;
            return a != null ? a.Select(Plain).ToList() : ((JValue)t).Value;
        }
    }

    internal class Result : ILoginResult, IGraphResult
    {
        public Result(ResultContainer container, long responseCode, AccessToken accessToken)
        {
            RawResult = container.RawResult;
            ResultDictionary = container.Value as IDictionary<string, object>;
            ResultList = container.Value as IList<object>;
            AccessToken = accessToken;
            var error = ResultDictionary != null && ResultDictionary.ContainsKey("error") ? ResultDictionary["error"] as IDictionary<string, object> : null;
            if (error != null) Error = error["message"] as string;
            else if (responseCode != 200) Error = responseCode == 0 ? "Connection failed" : "HTTP " + responseCode;
        }

        public string Error { get; private set; }

        public IDictionary<string, object> ResultDictionary { get; private set; }

        public string RawResult { get; private set; }

        /// <summary>
        /// Always false here; the SDK reads from the response whether the user cancelled.
        /// </summary>
        public bool Cancelled { get { return false; } }

        public AccessToken AccessToken { get; private set; }

        public IList<object> ResultList { get; private set; }

        /// <summary>
        /// Always null here, while the SDK builds a texture from image responses.
        /// </summary>
        public Texture2D Texture { get { return null; } }
    }
}
