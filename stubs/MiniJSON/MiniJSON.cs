// Stand-in for the MiniJSON plugin: only what the game calls. Not MiniJSON's code.
// Parsing and writing are handed to System.Text.Json; this file only maps between JSON and the
// Hashtable / ArrayList / string / double / bool / null values the game works with.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class MiniJSON
{
	/// <summary>
	/// Reads JSON text: an object becomes a Hashtable, an array an ArrayList, a number a double,
	/// and strings, true/false and null become string, bool and null. Text that is not valid JSON
	/// throws (a JsonException, or ArgumentNullException for null).
	/// </summary>
	public static object jsonDecode(string json)
	{
		if (json == null)
		{
			throw new ArgumentNullException(nameof(json));
		}
		JsonDocumentOptions options = new JsonDocumentOptions { MaxDepth = 256 };
		using (JsonDocument document = JsonDocument.Parse(json, options))
		{
			return FromElement(document.RootElement);
		}
	}

	private static object FromElement(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					// A repeated key keeps its last value.
					table[property.Name] = FromElement(property.Value);
				}
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(FromElement(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				return double.Parse(element.GetRawText(), NumberStyles.Float, CultureInfo.InvariantCulture);
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}
}

public static class MiniJsonExtensions
{
	/// <summary>
	/// Writes the table as JSON text, keys sorted ordinally so the output is stable. Nested
	/// dictionaries become objects, other non-string collections arrays; numbers are written in
	/// invariant form (NaN and infinities, which JSON cannot hold, as null); non-ASCII text is
	/// kept as it is. Any other value is written as its invariant string form.
	/// </summary>
	public static string toJson(this Hashtable obj)
	{
		JsonWriterOptions options = new JsonWriterOptions
		{
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
			Indented = false,
		};
		using (MemoryStream stream = new MemoryStream())
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
			{
				WriteValue(writer, obj);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	private static void WriteValue(Utf8JsonWriter writer, object value)
	{
		switch (value)
		{
			case null:
				writer.WriteNullValue();
				return;
			case string s:
				writer.WriteStringValue(s);
				return;
			case char c:
				writer.WriteStringValue(c.ToString());
				return;
			case bool b:
				writer.WriteBooleanValue(b);
				return;
			case Enum e:
				writer.WriteStringValue(e.ToString());
				return;
			case double d:
				WriteDouble(writer, d);
				return;
			case float f:
				WriteDouble(writer, f);
				return;
			case decimal m:
				writer.WriteNumberValue(m);
				return;
			case long l:
				writer.WriteNumberValue(l);
				return;
			case ulong ul:
				writer.WriteNumberValue(ul);
				return;
			case int or uint or short or ushort or byte or sbyte:
				writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
				return;
			case IDictionary dictionary:
				WriteObject(writer, dictionary);
				return;
			case IEnumerable items:
				writer.WriteStartArray();
				foreach (object item in items)
				{
					WriteValue(writer, item);
				}
				writer.WriteEndArray();
				return;
			default:
				writer.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
				return;
		}
	}

	private static void WriteDouble(Utf8JsonWriter writer, double d)
	{
		if (double.IsNaN(d) || double.IsInfinity(d))
		{
			writer.WriteNullValue();
		}
		else
		{
			writer.WriteNumberValue(d);
		}
	}

	private static void WriteObject(Utf8JsonWriter writer, IDictionary dictionary)
	{
		string[] keys = new string[dictionary.Count];
		object[] values = new object[dictionary.Count];
		int n = 0;
		foreach (DictionaryEntry entry in dictionary)
		{
			keys[n] = Convert.ToString(entry.Key, CultureInfo.InvariantCulture) ?? string.Empty;
			values[n] = entry.Value;
			n++;
		}
		Array.Sort(keys, values, StringComparer.Ordinal);
		writer.WriteStartObject();
		for (int i = 0; i < n; i++)
		{
			writer.WritePropertyName(keys[i]);
			WriteValue(writer, values[i]);
		}
		writer.WriteEndObject();
	}
}
