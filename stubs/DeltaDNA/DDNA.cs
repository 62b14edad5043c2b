// Stand-in for the DeltaDNA SDK (analytics): keeps every recorded event and prints its name and parameters.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

namespace DeltaDNA
{
    public class DDNA : Singleton<DDNA>
    {
        public readonly List<GameEvent> RecordedEvents = new List<GameEvent>();

        public string ClientVersion { get; set; }

        /// <summary>
        /// A fixed id here, unlike DeltaDNA, which generates one for each user.
        /// </summary>
        public string UserID { get { return "local-user"; } }

        public void StartSDK(string envKey, string collectURL, string engageURL)
        {
        }

        /// <summary>
        /// Events are kept and logged only here, whereas DeltaDNA queues them for its Collect
        /// service, which this stub never contacts since StartSDK does nothing.
        /// </summary>
        public void RecordEvent(GameEvent gameEvent)
        {
            RecordedEvents.Add(gameEvent);
            Debug.Log("[DDNA] " + gameEvent.Name + " " + JsonConvert.SerializeObject(gameEvent.Values, new StringEnumConverter()));
        }
    }

    public class Params
    {
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public Params AddParam(string key, object value)
        {
            Values[key] = value is Params ? ((Params)value).Values : value;
            return this;
        }
    }

    public class GameEvent : Params
    {
        public GameEvent(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public new GameEvent AddParam(string key, object value)
        {
            base.AddParam(key, value);
            return this;
        }
    }

    public class Product : Params
    {
        public Product AddItem(string name, string type, int amount)
        {
            return Add("items", "item", new Params().AddParam("itemName", name).AddParam("itemType", type).AddParam("itemAmount", amount));
        }

        public Product AddVirtualCurrency(string name, string type, int amount)
        {
            return Add("virtualCurrencies", "virtualCurrency", new Params().AddParam("virtualCurrencyName", name).AddParam("virtualCurrencyType", type).AddParam("virtualCurrencyAmount", amount));
        }

        public Product SetRealCurrency(string type, int amount)
        {
            AddParam("realCurrency", new Params().AddParam("realCurrencyType", type).AddParam("realCurrencyAmount", amount));
            return this;
        }

        Product Add(string list, string key, Params entry)
        {
            object entries;
            if (!Values.TryGetValue(list, out entries)) Values[list] = entries = new List<object>();
            ((List<object>)entries).Add(new Params().AddParam(key, entry).Values);
            return this;
        }
    }
}
