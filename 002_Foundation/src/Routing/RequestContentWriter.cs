/*
 * Builds and edits a tree of dictionaries and lists inside a shared RequestProperties, addressing
 * nodes by path strings split with the ConfigurationSection helpers. The root has one shape at a
 * time, held in _value, _dictionary or _list, and most writes throw NotSupportedException when the
 * root is a scalar or the path needs the other container shape. Set, Insert and InsertRange
 * resolve paths through ResolvePath, which creates missing containers. Remove walks the path with
 * CheckPathStart and CheckPathSegment and returns false instead of creating anything.
 */
using Foundation.Configuration;
using System;
using System.Collections.Generic;

namespace Foundation.Routing
{
	public class RequestContentWriter : IRequestContentWriter
	{
		private readonly IRequestContent _content;
		private readonly RequestProperties _properties;

		public RequestContentWriter(IRequestContent content, RequestProperties properties)
		{
			_content = content;
			_properties = properties;
		}

		public IRequestContent GetRequestContent()
		{
			return _content;
		}

		private Exception InvalidPathException(string path, int pathStart)
		{
			return new ArgumentException("The specified path is not valid: " + path, "path");
		}

		/// <summary>
		/// Null is ignored. A dictionary becomes the root only when no root container exists yet,
		/// and any other dictionary throws. A list becomes the root or is appended to the root
		/// list, e.g. root [1, 2] merged with [3] gives [1, 2, 3]. Adopted containers are stored by
		/// reference, not copied.
		/// </summary>
		public void Merge(object value)
		{
			if (value == null)
				return;

			if (_properties._value != null)
				throw new NotSupportedException();

			if (value is IDictionary<string, object> dictionary)
			{
				MergeDictionary(dictionary);
				return;
			}

			if (value is IList<object> list)
			{
				MergeList(list);
				return;
			}

			throw new NotSupportedException();
		}

		private void MergeDictionary(IDictionary<string, object> dictionary)
		{
			if (_properties._list != null)
				throw new NotSupportedException();

			if (_properties._dictionary == null)
			{
				_properties._dictionary = dictionary;
				return;
			}

			throw new NotSupportedException();
		}

		private void MergeList(IList<object> list)
		{
			if (_properties._dictionary != null)
				throw new NotSupportedException();

			if (_properties._list == null)
			{
				_properties._list = list;
				return;
			}

			var target = _properties._list;
			foreach (var item in list)
				target.Add(item);
		}

		/// <summary>
		/// Keys match case-insensitively, so Name and name are one entry; dictionaries adopted
		/// through Merge keep their own comparer.
		/// </summary>
		private static Dictionary<string, object> CreateDictionary()
		{
			return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Returns the container for the last segment and hands that segment back in localPath,
		/// creating missing or null intermediates along the way: a list when the next segment
		/// starts with '[', otherwise a dictionary. The lambda runs inside GetPathSegment before
		/// TryGetLocalPath advances continueFrom, so it sees where the next segment starts.
		/// </summary>
		private object ResolvePath(string path, int pathStart, out string localPath)
		{
			pathStart = ConfigurationSection.MoveOverWhitespace(path, pathStart);
			var current = StartPathSegment(path, pathStart);

			if (!ConfigurationSection.TryGetLocalPath(path, pathStart, out localPath, out var continueFrom) || string.IsNullOrEmpty(localPath))
				throw InvalidPathException(path, pathStart);

			while (continueFrom < path.Length)
			{
				current = GetPathSegment(current, localPath, () =>
				{
					if (path[continueFrom] == '[')
						return new List<object>();
					return CreateDictionary();
				});

				if (!ConfigurationSection.TryGetLocalPath(path, continueFrom, out localPath, out continueFrom) || string.IsNullOrEmpty(localPath))
					throw InvalidPathException(path, pathStart);
			}

			return current;
		}

		public void Set(string path, object value)
		{
			Set(path, 0, value);
		}

		/// <summary>
		/// A dictionary gets the key added or overwritten. In a 3-item list, 1 replaces the second
		/// item and -1 becomes 2 and replaces the last, while 5, or -5 (which becomes -2), appends
		/// at position 3. A non-numeric segment on a list throws.
		/// </summary>
		public void Set(string path, int pathStart, object value)
		{
			var current = ResolvePath(path, pathStart, out var localPath);

			if (current is IDictionary<string, object> dictionary)
			{
				if (!dictionary.ContainsKey(localPath))
					dictionary.Add(localPath, value);
				else
					dictionary[localPath] = value;
				return;
			}

			if (current is IList<object> list && int.TryParse(localPath, out var index))
			{
				if (index < 0)
					index = list.Count + index;

				if (index >= 0 && index < list.Count)
					list[index] = value;
				else
					list.Add(value);
				return;
			}

			throw new NotSupportedException();
		}

		/// <summary>
		/// Absent or null children are created with getValue and stored back. In a list an
		/// out-of-range index appends, so index 5 on an empty list places the new child at 0.
		/// </summary>
		private object GetPathSegment(object current, string localPath, Func<object> getValue)
		{
			object result;
			if (current is IDictionary<string, object> dictionary)
			{
				if (!dictionary.TryGetValue(localPath, out result) || result == null)
				{
					result = getValue();
					dictionary[localPath] = result;
				}
			}
			else if (current is IList<object> list && int.TryParse(localPath, out var index))
			{
				if (index < 0)
					index = list.Count + index;

				result = index >= 0 && index < list.Count ? list[index] : null;
				if (result == null)
				{
					result = getValue();
					if (index >= 0 && index < list.Count)
						list[index] = result;
					else
						list.Add(result);
				}
			}
			else
			{
				throw new NotSupportedException();
			}

			return result;
		}

		/// <summary>
		/// A path starting with '[' takes the root list, else the root dictionary, else a new list.
		/// Any other path takes the dictionary, throws if only a list exists, or creates a
		/// dictionary. A scalar root or a start past the end of the path throws.
		/// </summary>
		private object StartPathSegment(string path, int pathStart)
		{
			if (_properties._value != null || pathStart >= path.Length)
				throw new NotSupportedException();

			if (path[pathStart] == '[')
			{
				if (_properties._list != null)
					return _properties._list;

				if (_properties._dictionary != null)
					return _properties._dictionary;

				_properties._list = new List<object>();
				return _properties._list;
			}

			if (_properties._dictionary != null)
				return _properties._dictionary;

			if (_properties._list != null)
				throw new NotSupportedException();

			_properties._dictionary = CreateDictionary();
			return _properties._dictionary;
		}

		/// <summary>
		/// Without an index the value is appended to the root list, which is created if absent. A
		/// negative index counts from the end: -1 on [a, b] becomes 1, so inserting x gives [a, x,
		/// b].
		/// </summary>
		public void Insert(object value, int? index = null)
		{
			if (_properties._dictionary != null || _properties._value != null)
				throw new NotSupportedException();

			if (_properties._list == null)
				_properties._list = new List<object>();

			if (!index.HasValue)
			{
				_properties._list.Add(value);
				return;
			}

			if (index.Value < 0)
				index = _properties._list.Count + index.Value;

			_properties._list.Insert(index.Value, value);
		}

		public void Insert(string path, object value, int? index = null)
		{
			Insert(path, 0, value, index);
		}

		public void Insert(string path, int pathStart, object value, int? index = null)
		{
			var current = ResolvePath(path, pathStart, out var localPath);
			current = GetPathSegment(current, localPath, () => new List<object>());

			if (!(current is IList<object> list))
				throw new NotSupportedException();

			if (!index.HasValue)
			{
				list.Add(value);
				return;
			}

			if (index.Value < 0)
				index = list.Count + index.Value;

			list.Insert(index.Value, value);
		}

		public void InsertRange(IEnumerable<object> values)
		{
			// Shape is checked before null, so a null values argument still throws on a dictionary
			// or scalar root.
			if (_properties._dictionary != null || _properties._value != null)
				throw new NotSupportedException();

			if (values == null)
				return;

			if (_properties._list == null)
				_properties._list = new List<object>();

			var target = _properties._list;
			foreach (var item in values)
				target.Add(item);
		}

		public void InsertRange(string path, IEnumerable<object> values)
		{
			InsertRange(path, 0, values);
		}

		public void InsertRange(string path, int pathStart, IEnumerable<object> values)
		{
			if (values == null)
				return;

			var current = ResolvePath(path, pathStart, out var localPath);
			current = GetPathSegment(current, localPath, () => new List<object>());

			if (!(current is IList<object> list))
				throw new NotSupportedException();

			foreach (var item in values)
				list.Add(item);
		}

		/// <summary>
		/// A missing or null segment, an empty path or an out-of-range index returns false; a
		/// scalar root or a non-numeric segment on a list still throws.
		/// </summary>
		public bool Remove(string path, int pathStart = 0)
		{
			pathStart = ConfigurationSection.MoveOverWhitespace(path, pathStart);
			if (!CheckPathStart(path, pathStart, out var current))
				return false;

			if (!ConfigurationSection.TryGetLocalPath(path, pathStart, out var localPath, out var continueFrom) || string.IsNullOrEmpty(localPath))
				return false;

			while (continueFrom < path.Length)
			{
				if (!CheckPathSegment(current, localPath, out current))
					return false;

				if (!ConfigurationSection.TryGetLocalPath(path, continueFrom, out localPath, out continueFrom) || string.IsNullOrEmpty(localPath))
					return false;
			}

			if (current is IDictionary<string, object> dictionary)
				return dictionary.Remove(localPath);

			if (current is IList<object> list && int.TryParse(localPath, out var index))
			{
				if (index < 0)
					index = list.Count + index;

				if (index >= 0 && index < list.Count)
				{
					list.RemoveAt(index);
					return true;
				}

				return false;
			}

			throw new NotSupportedException();
		}

		private bool CheckPathSegment(object current, string localPath, out object value)
		{
			if (current is IDictionary<string, object> dictionary)
				return dictionary.TryGetValue(localPath, out value) && value != null;

			if (current is IList<object> list && int.TryParse(localPath, out var index))
			{
				if (index < 0)
					index = list.Count + index;

				value = index >= 0 && index < list.Count ? list[index] : null;
				return value != null;
			}

			throw new NotSupportedException();
		}

		/// <summary>
		/// There is no fallback as in StartPathSegment: a '[' path on a dictionary root, or any
		/// other path on a list root, finds nothing.
		/// </summary>
		private bool CheckPathStart(string path, int pathStart, out object value)
		{
			if (_properties._value != null)
				throw new NotSupportedException();

			if (pathStart >= path.Length)
			{
				value = null;
				return false;
			}

			if (path[pathStart] == '[')
				value = _properties._list;
			else
				value = _properties._dictionary;

			return value != null;
		}

		public void RemoveAt(int removeIndex)
		{
			if (_properties._list != null && removeIndex >= 0 && removeIndex < _properties._list.Count)
				_properties._list.RemoveAt(removeIndex);
		}

		/// <summary>
		/// A missing path returns false but a non-list value throws; negative indexes are not
		/// counted from the end.
		/// </summary>
		public bool RemoveAt(string path, int removeIndex, int pathStart = 0)
		{
			if (!_properties.TryGetValue(path, pathStart, out var value))
				return false;

			if (!(value is IList<object> list))
				throw new NotSupportedException();

			if (removeIndex < 0 || removeIndex >= list.Count)
				return false;

			list.RemoveAt(removeIndex);
			return true;
		}
	}
}
