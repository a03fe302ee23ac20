/*
 * Helpers for SimpleJson. SafeDictionary is a dictionary whose Add takes a lock, and
 * ReflectionUtils holds type and attribute checks plus nullable conversion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace SimpleJson
{
	/// <summary>
	/// Wraps a Dictionary where Add runs under a private lock, and reads go straight to the inner
	/// dictionary.
	/// </summary>
	public class SafeDictionary<TKey, TValue>
	{
		private readonly Dictionary<TKey, TValue> _dictionary;
		private readonly object _padlock;

		public SafeDictionary()
		{
			_padlock = new object();
			_dictionary = new Dictionary<TKey, TValue>();
		}

		public void Add(TKey key, TValue value)
		{
			lock (_padlock)
			{
				// Duplicate keys are ignored, so the first value stored for a key wins.
				if (_dictionary.ContainsKey(key) == false)
					_dictionary.Add(key, value);
			}
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			return _dictionary.GetEnumerator();
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			return _dictionary.TryGetValue(key, out value);
		}

		public TValue this[TKey key]
		{
			// The indexer throws like Dictionary when the key is absent. Use TryGetValue when the
			// key may be missing.
			get { return _dictionary[key]; }
		}
	}

	public class ReflectionUtils
	{
		public static Attribute GetAttribute(MemberInfo info, Type type)
		{
			// Returns null for null arguments or when the attribute is not defined, before asking
			// for the instance.
			if (info == null || type == null || !Attribute.IsDefined(info, type))
				return null;
			return Attribute.GetCustomAttribute(info, type);
		}

		public static Attribute GetAttribute(Type objectType, Type attributeType)
		{
			if (objectType == null || attributeType == null || !Attribute.IsDefined(objectType, attributeType))
				return null;
			return Attribute.GetCustomAttribute(objectType, attributeType);
		}

		public static bool IsNullableType(Type type)
		{
			// True only for closed Nullable<T> types such as int?. Non-generic types return false.
			return (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>));
		}

		public static bool IsTypeDictionary(Type type)
		{
			// Any type implementing non-generic IDictionary counts, including Dictionary<,>.
			if (typeof(IDictionary).IsAssignableFrom(type))
				return true;

			if (!type.IsGenericType)
				return false;

			Type typeDefinition = type.GetGenericTypeDefinition();
			// Otherwise only the IDictionary<,> interface itself matches. A class implementing
			// only the generic interface returns false.
			return typeDefinition == typeof(IDictionary<,>);
		}
		
		public static bool IsTypeGenericeCollectionInterface(Type type)
		{
			if (!type.IsGenericType)
				return false;

			Type genericDefinition = type.GetGenericTypeDefinition();

			// Matches only the interface types themselves, so List<int> returns false while
			// IList<int> returns true.
			return (genericDefinition == typeof(IList<>) || genericDefinition == typeof(ICollection<>) || genericDefinition == typeof(IEnumerable<>));
		}

		
		public static object ToNullableType(object obj, Type nullableType)
		{
			// Converts to the underlying type with invariant culture. For example, a boxed long 5
			// with int? yields a boxed int 5, and null passes through as null.
			return obj == null ? null : Convert.ChangeType(obj, Nullable.GetUnderlyingType(nullableType), System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
