// Stand-in for MiniJSON: Json.Serialize and Json.Deserialize, handed on to Newtonsoft.Json, giving MiniJSON's plain types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
	public static class Json
	{
		// Objects come back as Dictionary<string, object>, arrays as List<object>, numbers as long or double; null if the text is not JSON.
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try {
				using (JsonTextReader reader = new JsonTextReader(new StringReader(json))) {
					reader.DateParseHandling = DateParseHandling.None;
					reader.FloatParseHandling = FloatParseHandling.Double;
					return Plain(JToken.ReadFrom(reader));
				}
			} catch (JsonException) {
				return null;
			}
		}

		// Dictionaries, lists, strings, numbers and bools as JSON; anything else as its ToString() text, as MiniJSON does.
		public static string Serialize(object obj)
		{
			return Token(obj).ToString(Formatting.None);
		}

		static object Plain(JToken token)
		{
			switch (token.Type) {
				case JTokenType.Object: {
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JProperty p in ((JObject)token).Properties()) dict[p.Name] = Plain(p.Value);
					return dict;
				}
				case JTokenType.Array: {
					List<object> list = new List<object>();
					foreach (JToken item in (JArray)token) list.Add(Plain(item));
					return list;
				}
				case JTokenType.Integer: {
					object v = ((JValue)token).Value;
					// A whole number beyond long's range becomes a double here, while MiniJSON
					// gives a long 0 for it.
					return v is long ? v : (object)double.Parse(token.ToString(Formatting.None), CultureInfo.InvariantCulture);
				}
				case JTokenType.Float: return Convert.ToDouble(((JValue)token).Value, CultureInfo.InvariantCulture);
				case JTokenType.Boolean: return (bool)((JValue)token).Value;
				case JTokenType.Null: return null;
				default: return token.ToString();
			}
		}

		static JToken Token(object obj)
		{
			if (obj == null) return JValue.CreateNull();
			if (obj is string || obj is bool) return new JValue(obj);
			if (obj is char) return new JValue(obj.ToString());
			if (obj is IDictionary) {
				JObject o = new JObject();
				foreach (DictionaryEntry e in (IDictionary)obj) o[e.Key.ToString()] = Token(e.Value);
				return o;
			}
			if (obj is IList) {
				JArray a = new JArray();
				foreach (object item in (IList)obj) a.Add(Token(item));
				return a;
			}
			if (obj is float) return new JRaw(((float)obj).ToString("R", CultureInfo.InvariantCulture));
			if (obj is double || obj is decimal) return new JRaw(Convert.ToDouble(obj, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
			// A ulong above long.MaxValue throws OverflowException here, while MiniJSON writes its
			// digits.
			if (obj is sbyte || obj is byte || obj is short || obj is ushort || obj is int || obj is uint || obj is long || obj is ulong) return new JValue(Convert.ToInt64(obj, CultureInfo.InvariantCulture));
			return new JValue(obj.ToString());
		}
	}
}
