// Stand-in for MiniJSON, the JSON helper shipped with the share plug-in (jsonEncode, jsonDecode): not
// its parser, a hand-on to System.Text.Json. Decoding gives Hashtable for an object, ArrayList for an
// array, double for a number, and string, bool or null; text that is not JSON decodes to null.
// Encoding takes dictionaries (Hashtable, Dictionary), lists and arrays (ArrayList, List), strings,
// chars, bools, numbers and null; a value of any other kind cannot be encoded and gives null.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;

public static class MiniJSON
{
	static readonly JsonWriterOptions writerOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.Create(UnicodeRanges.All) };

	public static object jsonDecode(string json)
	{
		if (json == null)
			return null;
		try
		{
			using (JsonDocument document = JsonDocument.Parse(json))
				return FromElement(document.RootElement);
		}
		catch (JsonException)
		{
			return null;
		}
	}

	static object FromElement(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				var table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
					table[property.Name] = FromElement(property.Value);
				return table;
			case JsonValueKind.Array:
				var list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
					list.Add(FromElement(item));
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}

	public static string jsonEncode(object json)
	{
		var stream = new MemoryStream();
		using (var writer = new Utf8JsonWriter(stream, writerOptions))
		{
			if (!Write(writer, json))
				return null;
		}
		return Encoding.UTF8.GetString(stream.ToArray());
	}

	static bool Write(Utf8JsonWriter writer, object value)
	{
		switch (value)
		{
			case null:
				writer.WriteNullValue();
				return true;
			case string s:
				writer.WriteStringValue(s);
				return true;
			case char c:
				writer.WriteStringValue(c.ToString());
				return true;
			case bool b:
				writer.WriteBooleanValue(b);
				return true;
			case float f when float.IsFinite(f):
				writer.WriteNumberValue(f);
				return true;
			case double d when double.IsFinite(d):
				writer.WriteNumberValue(d);
				return true;
			case decimal m:
				writer.WriteNumberValue(m);
				return true;
			case ulong u:
				writer.WriteNumberValue(u);
				return true;
			case IDictionary dictionary:
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in dictionary)
				{
					writer.WritePropertyName(entry.Key.ToString());
					if (!Write(writer, entry.Value))
						return false;
				}
				writer.WriteEndObject();
				return true;
			case IEnumerable list:
				writer.WriteStartArray();
				foreach (object item in list)
					if (!Write(writer, item))
						return false;
				writer.WriteEndArray();
				return true;
		}
		if (!value.GetType().IsPrimitive || value is float || value is double)
			return false;
		writer.WriteNumberValue(Convert.ToInt64(value));
		return true;
	}
}
