// Stand-in for SimpleJSON (JSON library, the old API with JSONClass): a node tree parsed and printed with Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
	public static class JSON
	{
		// Null for text that is not JSON, as SimpleJSON gives no node then.
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON)) return null;
			try { return JSONNode.FromToken(JToken.ReadFrom(new JsonTextReader(new StringReader(aJSON)) { DateParseHandling = DateParseHandling.None })); }
			catch (JsonException) { return null; }
		}
	}

	public class JSONNode
	{
		public virtual JSONNode this[string aKey] { get { return new JSONLazyCreator(); } set { } }
		public virtual JSONNode this[int aIndex] { get { return new JSONLazyCreator(); } set { } }
		public virtual string Value { get { return ""; } set { } }
		public virtual int Count { get { return 0; } }
		public virtual void Add(string aKey, JSONNode aItem) { }
		public void Add(JSONNode aItem) { Add("", aItem); }

		public long AsLong { get { long v; return long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; } }
		public float AsFloat { get { float v; return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; } }
		public double AsDouble { get { double v; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; } }
		public JSONArray AsArray { get { return this as JSONArray; } }

		internal virtual JToken ToToken() { return JValue.CreateNull(); }
		public override string ToString() { return ToToken().ToString(Formatting.None); }

		public static implicit operator JSONNode(string s) { return new JSONData(s); }
		public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

		// A missing key gives a lazy node that equals null.
		public static bool operator ==(JSONNode a, object b) { return (b == null && a is JSONLazyCreator) || ReferenceEquals(a, b); }
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal static JSONNode FromToken(JToken token)
		{
			if (token is JObject)
			{
				var node = new JSONClass();
				foreach (var p in (JObject)token) node.Add(p.Key, FromToken(p.Value));
				return node;
			}
			if (token is JArray)
			{
				var node = new JSONArray();
				foreach (var item in token) node.Add(FromToken(item));
				return node;
			}
			return new JSONData((JValue)token);
		}
	}

	public class JSONClass : JSONNode
	{
		private readonly Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

		public override JSONNode this[string aKey]
		{
			get { JSONNode n; return m_Dict.TryGetValue(aKey, out n) ? n : new JSONLazyCreator(); }
			set { m_Dict[aKey] = value; }
		}

		public override JSONNode this[int aIndex]
		{
			get { return aIndex < 0 || aIndex >= m_Dict.Count ? null : m_Dict.ElementAt(aIndex).Value; }
			set { if (aIndex >= 0 && aIndex < m_Dict.Count) m_Dict[m_Dict.ElementAt(aIndex).Key] = value; }
		}

		public override int Count { get { return m_Dict.Count; } }
		public override void Add(string aKey, JSONNode aItem) { m_Dict[string.IsNullOrEmpty(aKey) ? Guid.NewGuid().ToString() : aKey] = aItem; }

		internal override JToken ToToken()
		{
			var o = new JObject();
			foreach (var p in m_Dict) o[p.Key] = p.Value == null ? JValue.CreateNull() : p.Value.ToToken();
			return o;
		}
	}

	public class JSONArray : JSONNode
	{
		private readonly List<JSONNode> m_List = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			get { return aIndex < 0 || aIndex >= m_List.Count ? new JSONLazyCreator() : m_List[aIndex]; }
			set { if (aIndex < 0 || aIndex >= m_List.Count) m_List.Add(value); else m_List[aIndex] = value; }
		}

		public override JSONNode this[string aKey] { get { return new JSONLazyCreator(); } set { m_List.Add(value); } }
		public override int Count { get { return m_List.Count; } }
		public override void Add(string aKey, JSONNode aItem) { m_List.Add(aItem); }

		internal override JToken ToToken()
		{
			return new JArray(m_List.Select(n => n == null ? JValue.CreateNull() : n.ToToken()));
		}
	}

	public class JSONData : JSONNode
	{
		private JValue m_Data;

		public JSONData(string aData) { m_Data = new JValue(aData); }
		internal JSONData(JValue aData) { m_Data = aData; }

		public override string Value
		{
			get { return m_Data.Type == JTokenType.Boolean ? ((bool)m_Data ? "true" : "false") : Convert.ToString(m_Data.Value, CultureInfo.InvariantCulture); }
			set { m_Data = new JValue(value); }
		}

		/// <summary>
		/// Parsed numbers and booleans keep their JSON type when printed, while the old SimpleJSON
		/// stores every value as a string and prints it quoted.
		/// </summary>
		internal override JToken ToToken() { return m_Data; }
	}

	/// <summary>
	/// Writes to this lazy node are dropped, so node["a"]["b"] = x on a missing "a" stores nothing;
	/// SimpleJSON's lazy node instead creates the object and inserts it into its parent.
	/// </summary>
	internal class JSONLazyCreator : JSONNode
	{
		public override string ToString() { return ""; }
	}
}
