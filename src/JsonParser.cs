/*
 * Converts between JSON text and plain objects using System.Text.Json. jsonWriter writes an object
 * recursively as UTF-8 JSON. The readers turn a document into nested Dictionary<string, object>
 * values, typed arrays and primitives. Each direction runs through one recursive method, write or
 * read, so the same rules apply at every depth.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

public static class JsonParser {

	public static string jsonWriter(object o) {
		using(MemoryStream stream = new MemoryStream()) {
			using(Utf8JsonWriter writer = new Utf8JsonWriter(stream)) {
				// The inner using disposes the writer, which flushes it, before the stream bytes
				// are read.
				write(writer, o);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	public static Dictionary<string, object> jsonReader(string json) {
		using(JsonDocument doc = JsonDocument.Parse(json)) {
			return readObject(doc.RootElement);
		}
	}

	public static Dictionary<string, object>[] jsonArrayReader(string json) {
		using(JsonDocument doc = JsonDocument.Parse(json)) {
			List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
			// A root that is not an array is skipped, and so are elements that are not objects;
			// the result may be empty but is never null.
			if(doc.RootElement.ValueKind == JsonValueKind.Array) {
				foreach(JsonElement e in doc.RootElement.EnumerateArray()) {
					if(e.ValueKind == JsonValueKind.Object) {
						list.Add(readObject(e));
					}
				}
			}
			return list.ToArray();
		}
	}

	private static void write(Utf8JsonWriter writer, object o) {
		if(o == null) {
			writer.WriteNullValue();
		}
		else if(o is string) {
			writer.WriteStringValue((string)o);
		}
		else if(o is bool) {
			writer.WriteBooleanValue((bool)o);
		}
		else if(o is Enum) {
			writer.WriteNumberValue(Convert.ToInt64(o));
		}
		else if(o is float || o is double || o is decimal) {
			writer.WriteNumberValue(Convert.ToDouble(o));
		}
		else if(o is IConvertible && ((IConvertible)o).GetTypeCode() >= TypeCode.SByte && ((IConvertible)o).GetTypeCode() <= TypeCode.UInt64) {
			writer.WriteNumberValue(Convert.ToInt64(o));
		}
		else if(o is IDictionary) {
			writer.WriteStartObject();
			foreach(DictionaryEntry entry in (IDictionary)o) {
				writer.WritePropertyName(entry.Key.ToString());
				write(writer, entry.Value);
			}
			writer.WriteEndObject();
		}
		else if(o is IEnumerable) {
			writer.WriteStartArray();
			foreach(object item in (IEnumerable)o) {
				write(writer, item);
			}
			writer.WriteEndArray();
		}
		else {
			// Any other object is written as its public instance fields only; properties are left
			// out.
			writer.WriteStartObject();
			foreach(FieldInfo field in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				writer.WritePropertyName(field.Name);
				write(writer, field.GetValue(o));
			}
			writer.WriteEndObject();
		}
	}

	private static Dictionary<string, object> readObject(JsonElement e) {
		Dictionary<string, object> d = new Dictionary<string, object>();
		foreach(JsonProperty p in e.EnumerateObject()) {
			d[p.Name] = read(p.Value);
		}
		return d;
	}

	private static object read(JsonElement e) {
		switch(e.ValueKind) {
		case JsonValueKind.Object:
			return readObject(e);
		case JsonValueKind.Array:
			return readArray(e);
		case JsonValueKind.String:
			return e.GetString();
		case JsonValueKind.Number:
			int i;
			// The narrowest type that holds the number is used: 5 gives int, 5000000000 gives
			// long, 1.5 gives double.
			if(e.TryGetInt32(out i)) return i;
			long l;
			if(e.TryGetInt64(out l)) return l;
			return e.GetDouble();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		default:
			return null;
		}
	}

	private static object readArray(JsonElement e) {
		List<object> items = new List<object>();
		foreach(JsonElement item in e.EnumerateArray()) {
			items.Add(read(item));
		}
		if(items.Count == 0) {
			return items.ToArray();
		}
		// Uniform arrays become int[], string[] or Dictionary<string, object>[]. Empty or mixed
		// arrays, including longs, doubles, bools or a null among strings, stay object[]; e.g. [1,
		// 2.5] gives object[].
		if(items.TrueForAll(x => x is int)) {
			return items.ConvertAll(x => (int)x).ToArray();
		}
		if(items.TrueForAll(x => x is string)) {
			return items.ConvertAll(x => (string)x).ToArray();
		}
		if(items.TrueForAll(x => x is Dictionary<string, object>)) {
			return items.ConvertAll(x => (Dictionary<string, object>)x).ToArray();
		}
		return items.ToArray();
	}
}
