// Stand-in for FullSerializer (JSON serializer): fsData, fsResult, fsJsonParser and fsJsonPrinter on Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FullSerializer
{
	public sealed class fsData
	{
		internal object _value;

		public fsData() { }
		public fsData(bool b) { _value = b; }
		public fsData(double f) { _value = f; }
		public fsData(long i) { _value = i; }
		public fsData(string str) { _value = str; }
		public fsData(Dictionary<string, fsData> dict) { _value = dict; }
		public fsData(List<fsData> list) { _value = list; }

		public static fsData CreateDictionary() { return new fsData(new Dictionary<string, fsData>(StringComparer.Ordinal)); }
		public static fsData CreateList() { return new fsData(new List<fsData>()); }

		public bool IsNull { get { return _value == null; } }
		public bool IsDouble { get { return _value is double; } }
		public bool IsInt64 { get { return _value is long; } }
		public bool IsBool { get { return _value is bool; } }
		public bool IsString { get { return _value is string; } }
		public bool IsDictionary { get { return _value is Dictionary<string, fsData>; } }
		public bool IsList { get { return _value is List<fsData>; } }

		public double AsDouble { get { return (double)_value; } }
		public long AsInt64 { get { return (long)_value; } }
		public bool AsBool { get { return (bool)_value; } }
		public string AsString { get { return (string)_value; } }
		public Dictionary<string, fsData> AsDictionary { get { return (Dictionary<string, fsData>)_value; } }
		public List<fsData> AsList { get { return (List<fsData>)_value; } }

		public override string ToString() { return fsJsonPrinter.CompressedJson(this); }
	}

	public struct fsResult
	{
		private bool _failed;
		private List<string> _messages;

		public static readonly fsResult Success = new fsResult();

		public static fsResult Warn(string warning) { return new fsResult { _messages = new List<string> { warning } }; }
		public static fsResult Fail(string warning) { return new fsResult { _failed = true, _messages = new List<string> { warning } }; }

		public static fsResult operator +(fsResult a, fsResult b)
		{
			List<string> messages = a._messages == null ? b._messages : b._messages == null ? a._messages : a._messages.Concat(b._messages).ToList();
			return new fsResult { _failed = a._failed || b._failed, _messages = messages };
		}

		public bool Failed { get { return _failed; } }
		public bool Succeeded { get { return !_failed; } }
		public bool HasWarnings { get { return _messages != null && _messages.Count > 0; } }
		public IEnumerable<string> RawMessages { get { return _messages ?? Enumerable.Empty<string>(); } }
		public string FormattedMessages { get { return string.Join(",\n", RawMessages); } }

		public fsResult AssertSuccess()
		{
			if (Failed) throw new Exception(FormattedMessages);
			return this;
		}

		public fsResult AssertSuccessWithoutWarnings()
		{
			if (Failed || HasWarnings) throw new Exception(FormattedMessages);
			return this;
		}
	}

	public static class fsJsonParser
	{
		public static fsResult Parse(string input, out fsData data)
		{
			data = new fsData();
			if (string.IsNullOrEmpty(input)) return fsResult.Fail("No input");
			try
			{
				var reader = new JsonTextReader(new StringReader(input)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double };
				data = FromToken(JToken.ReadFrom(reader));
				if (reader.Read()) return fsResult.Fail("Unexpected content after the JSON value at " + reader.Path);
				return fsResult.Success;
			}
			catch (JsonException e)
			{
				return fsResult.Fail(e.Message);
			}
		}

		private static fsData FromToken(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					var dict = fsData.CreateDictionary();
					foreach (var p in (JObject)token) dict.AsDictionary[p.Key] = FromToken(p.Value);
					return dict;
				case JTokenType.Array:
					return new fsData(token.Select(FromToken).ToList());
				case JTokenType.Integer:
					var v = ((JValue)token).Value;
					return v is long ? new fsData((long)v) : new fsData(Convert.ToDouble(v));
				case JTokenType.Float: return new fsData((double)token);
				case JTokenType.Boolean: return new fsData((bool)token);
				case JTokenType.Null:
				case JTokenType.Undefined: return new fsData();
				default: return new fsData((string)token);
			}
		}
	}

	public static class fsJsonPrinter
	{
		public static string CompressedJson(fsData data) { return Print(data, Formatting.None); }
		public static string PrettyJson(fsData data) { return Print(data, Formatting.Indented); }

		private static string Print(fsData data, Formatting formatting)
		{
			var text = new StringWriter();
			var writer = new JsonTextWriter(text) { Formatting = formatting, FloatFormatHandling = FloatFormatHandling.Symbol };
			Write(writer, data);
			writer.Flush();
			return text.ToString();
		}

		private static void Write(JsonWriter writer, fsData data)
		{
			if (data == null || data.IsNull) writer.WriteNull();
			else if (data.IsDictionary)
			{
				writer.WriteStartObject();
				foreach (var pair in data.AsDictionary)
				{
					writer.WritePropertyName(pair.Key);
					Write(writer, pair.Value);
				}
				writer.WriteEndObject();
			}
			else if (data.IsList)
			{
				writer.WriteStartArray();
				foreach (var item in data.AsList) Write(writer, item);
				writer.WriteEndArray();
			}
			else writer.WriteValue(data._value);
		}
	}
}
