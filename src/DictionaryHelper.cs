/*
 * Converts a dictionary to and from a list of serializable key/value entries, and offers a
 * list-backed map over such entries. Each ContentData keeps its key and value as text, parses them
 * back on first read and caches the result. Enums, strings and primitives are stored as invariant
 * strings, and any other type as JSON through JsonUtility. DictionaryCustom keeps the list
 * reference it is given, so Add edits the caller's list in place.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public static class DictionaryHelper<Key, Value>
{	
	public static List<ContentData> ToList(Dictionary<Key, Value> dictionary)
	{
		List<ContentData> result = new List<ContentData>();		
		if (dictionary != null)
		{
			foreach(var pair in dictionary)
			{
				result.Add(new ContentData(pair.Key, pair.Value));
			}		
		}
		return result;
	}

	public static Dictionary<Key, Value> ToDictionary(List<ContentData> list) 
	{
		Dictionary<Key, Value> result = new Dictionary<Key, Value>();
		if (list != null) 
		{
			for (int i = 0; i < list.Count; i++) 
			{
				// Dictionary.Add throws on a duplicate key, so two entries whose keys parse to
				// equal values make this conversion fail.
				result.Add(list[i].GetKey<Key>(), list[i].GetValue<Value>());
			}
		}
		return result;
	}
}

[Serializable]
public class ContentData
{	
	private object key;
	private object value;

	[SerializeField]
	private string _value;
	[SerializeField]
	private string _key;

    public ContentData(object key, object value)
    {
		// JsonUtility serializes only objects with serializable fields, so an enum, number or
		// string key or value is kept as its invariant text instead.
		_key = ToText(key);
		_value = ToText(value);
    }
	
	public T GetKey<T>() 
	{
		if (_key == null) { return default (T); }
		// The parsed key is cached in a field that JsonUtility does not serialize, so a freshly
		// deserialized entry parses its text again on first read.
		if (key == null) { key = FromText<T> (_key); }
		return (T)key;
	}	

	public T GetValue<T>()
	{
		if (_value == null) { return default (T); }
		if (value == null) { value = FromText<T> (_value); }
		return (T)value;
	}

	private static string ToText(object o)
	{
		// Example: the int 3 becomes "3" and an enum value becomes its member name, whatever the
		// device culture.
		if (o is Enum || o is string || (o != null && o.GetType().IsPrimitive))
		{
			return Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture);
		}
		return JsonUtility.ToJson(o);
	}

	private static T FromText<T>(string text)
	{
		if (typeof(T).IsEnum)
		{
			return (T)Enum.Parse(typeof(T), text);
		}
		if (typeof(T) == typeof(string) || typeof(T).IsPrimitive)
		{
			// Uses the same invariant culture as ToText, so "2.5" parses back to the same float on
			// any locale.
			return (T)Convert.ChangeType(text, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
		}
		return JsonUtility.FromJson<T>(text);
	}
}

public class DictionaryCustom<Key, Value> : IEnumerable<ContentData>
{
	private List<ContentData> content;

	public DictionaryCustom(List<ContentData> content)
	{
		this.content = content;
	}
	
	public bool Add(Key key, Value value)
	{
		// With no backing list, Add reports false, lookups return default or false, and Count is
		// 0.
		if (content == null) { return false; }
		for (int i = 0; i < content.Count; i++)
		{
			// Each stored key is parsed and compared; a match is replaced rather than added again,
			// which keeps keys unique.
			if (content[i].GetKey<Key>().Equals(key))
			{
				content[i] = new ContentData(key, value);
				return true;
			}
		}
		content.Add(new ContentData(key, value));
		return true;
	}
	
	public Value GetValue(Key key)
	{
		if (content == null) { return default(Value); }
		for (int i = 0; i < content.Count; i++)
		{
			if (content[i].GetKey<Key>().Equals(key))
			{
				return content[i].GetValue<Value>();
			}
		}
		return default(Value);
	}
	
	public bool ContainKey(Key key)
	{
		if (content == null) { return false; }
		for (int i = 0; i < content.Count; i++)
		{
			if (content[i].GetKey<Key>().Equals(key))
			{
				return true;
			}
		}
		return false;
	}

	public int Count
	{
		get
		{
			return content == null ? 0 : content.Count;
		}
	}
	
	public IEnumerator<ContentData> GetEnumerator()
	{
		for (int i = 0; i < content.Count; ++i) 
		{
			yield return content[i];
    	}
	}
	
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
