/*
 * Reads one node of a nested value that is a dictionary, a list or a scalar, kept in three
 * internal fields that RequestContentWriter also writes. The value constructor sorts its argument
 * into the matching field; null leaves all three empty, giving an empty node. TryGetValue consumes
 * one path segment per call and recurses into the child until the path ends. It reuses the child
 * when it already implements IRequestProperties and wraps it otherwise.
 */
using Foundation.Configuration;
using System;
using System.Collections.Generic;

namespace Foundation.Routing
{
	public class RequestProperties : IRequestProperties
	{
		internal object _value;
		internal IDictionary<string, object> _dictionary;
		internal IList<object> _list;

		public RequestProperties()
		{
		}

		public RequestProperties(object value)
		{
			if (value is IDictionary<string, object> dictionary)
			{
				_dictionary = dictionary;
				return;
			}

			if (value is IList<object> list)
			{
				_list = list;
				return;
			}

			_value = value;
		}

		/// <summary>
		/// Negative indexes are not handled here, and non-list nodes throw.
		/// </summary>
		public object this[int index]
		{
			get
			{
				if (_list != null)
					return _list[index];

				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// A missing path gives null, the same as a stored null.
		/// </summary>
		public object this[string path, int pathStart = 0]
		{
			get
			{
				return TryGetValue(path, pathStart, out var value) ? value : null;
			}
		}

		public bool IsValue => _value != null;

		public bool IsDictionary => _dictionary != null;

		public bool IsCollection => _list != null;

		public int Count
		{
			get
			{
				if (_dictionary != null)
					return _dictionary.Count;

				if (_list != null)
					return _list.Count;

				return 0;
			}
		}

		/// <summary>
		/// A scalar that is itself an IRequestProperties is unwrapped to that object's value.
		/// </summary>
		public object GetValue()
		{
			if (_dictionary != null)
				return _dictionary;

			if (_list != null)
				return _list;

			if (_value is IRequestProperties properties)
				return properties.GetValue();

			return _value;
		}

		/// <summary>
		/// An empty node yields nothing, while a dictionary or scalar throws; being an iterator, it
		/// throws when enumerated, not when called.
		/// </summary>
		public IEnumerable<object> ListValues()
		{
			if (_list == null)
			{
				if (_dictionary != null || _value != null)
					throw new NotSupportedException();
				yield break;
			}

			foreach (var item in _list)
				yield return item;
		}

		public IEnumerable<IRequestProperties> ListProperties()
		{
			foreach (var item in ListValues())
			{
				if (item is IRequestProperties properties)
					yield return properties;
				else
					yield return new RequestProperties(item);
			}
		}

		public IEnumerable<KeyValuePair<string, object>> ListKeyValues()
		{
			if (_dictionary == null)
			{
				if (_list != null || _value != null)
					throw new NotSupportedException();
				yield break;
			}

			foreach (var pair in _dictionary)
				yield return pair;
		}

		public IEnumerable<KeyValuePair<string, IRequestProperties>> ListKeyProperties()
		{
			foreach (var pair in ListKeyValues())
			{
				if (!(pair.Value is IRequestProperties properties))
					properties = new RequestProperties(pair.Value);

				yield return new KeyValuePair<string, IRequestProperties>(pair.Key, properties);
			}
		}

		public bool Contains(string path, int pathStart = 0)
		{
			return TryGetValue(path, pathStart, out _);
		}

		public bool TryGetProperties(string path, out IRequestProperties value)
		{
			return TryGetProperties(path, 0, out value);
		}

		public bool TryGetProperties(string path, int pathStart, out IRequestProperties value)
		{
			if (TryGetValue(path, pathStart, out var found))
			{
				if (found is IRequestProperties properties)
					value = properties;
				else
					value = new RequestProperties(found);
				return true;
			}

			value = null;
			return false;
		}

		public bool TryGetValue(string path, out object value)
		{
			return TryGetValue(path, 0, out value);
		}

		/// <summary>
		/// A scalar node never matches, and an empty segment returns the whole node. In a list the
		/// segment must parse as an integer, with negatives counted from the end: -1 on three items
		/// reads index 2. Further segments continue from continueFrom in the same path string.
		/// </summary>
		public bool TryGetValue(string path, int pathStart, out object value)
		{
			if (_value != null)
			{
				value = null;
				return false;
			}

			if (!ConfigurationSection.TryGetLocalPath(path, pathStart, out var localPath, out var continueFrom))
			{
				value = null;
				return false;
			}

			if (string.IsNullOrEmpty(localPath))
			{
				value = GetValue();
				return true;
			}

			if (_list != null)
			{
				if (!int.TryParse(localPath, out var index))
				{
					value = null;
					return false;
				}

				if (index < 0)
					index = _list.Count + index;

				if (index < 0 || index >= _list.Count)
				{
					value = null;
					return false;
				}

				value = _list[index];
				if (continueFrom < path.Length)
					return (value as IRequestProperties ?? new RequestProperties(value)).TryGetValue(path, continueFrom, out value);

				return true;
			}

			if (_dictionary == null)
			{
				value = null;
				return false;
			}

			// A key stored with null and followed by more path is wrapped as an empty node, so any
			// further non-empty segment fails.
			var found = _dictionary.TryGetValue(localPath, out value);
			if (found && continueFrom < path.Length)
				return (value as IRequestProperties ?? new RequestProperties(value)).TryGetValue(path, continueFrom, out value);

			return found;
		}
	}
}
