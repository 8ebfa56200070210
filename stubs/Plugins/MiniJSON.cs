// Stand-in for the MiniJSON codec bundled with the A/B kit (UnityGardeFen): objects are Hashtable, arrays
// ArrayList, numbers double, plus string, bool and null; the parsing and writing is System.Text.Json's.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityGardeFen
{
	public static class MiniJSON
	{
		// Returns null for empty or malformed text.
		public static object JsonDecode(string json)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return Read(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public static string JsonEncode(object json)
		{
			MemoryStream stream = new MemoryStream();
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
				Write(writer, json);
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		static object Read(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Hashtable table = new Hashtable();
					foreach (JsonProperty p in e.EnumerateObject())
						table[p.Name] = Read(p.Value);
					return table;
				case JsonValueKind.Array:
					ArrayList list = new ArrayList();
					foreach (JsonElement item in e.EnumerateArray())
						list.Add(Read(item));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		static void Write(Utf8JsonWriter w, object v)
		{
			if (v == null)
				w.WriteNullValue();
			else if (v is string)
				w.WriteStringValue((string)v);
			else if (v is bool)
				w.WriteBooleanValue((bool)v);
			else if (v is IDictionary)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry d in (IDictionary)v)
				{
					w.WritePropertyName(Convert.ToString(d.Key, CultureInfo.InvariantCulture));
					Write(w, d.Value);
				}
				w.WriteEndObject();
			}
			else if (v is IEnumerable)
			{
				w.WriteStartArray();
				foreach (object item in (IEnumerable)v)
					Write(w, item);
				w.WriteEndArray();
			}
			else if (v is float)
				w.WriteNumberValue((float)v);
			else if (v is IConvertible && ((IConvertible)v).GetTypeCode() >= TypeCode.SByte && ((IConvertible)v).GetTypeCode() <= TypeCode.Decimal)
				w.WriteNumberValue(Convert.ToDouble(v, CultureInfo.InvariantCulture));
			else
				w.WriteStringValue(Convert.ToString(v, CultureInfo.InvariantCulture));
		}
	}
}
