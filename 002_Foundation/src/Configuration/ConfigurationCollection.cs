using Foundation.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Foundation.Configuration
{
	/// <summary>Implements an indexed collection of values (including subsections) within the core configuration model.</summary>
	[DataObject("configuration_section")]
	public class ConfigurationCollection : ConfigurationSection, IEnumerable<IConfigurationSection>, ICustomCollectionSerialization, ICollectionSerialization, ICollectionDeserialization
	{
		private List<IConfigurationSection> _sections = new List<IConfigurationSection>();

		/// <summary>Flags what type of content this section supports.</summary>
		public override ConfigurationSectionType SectionType { get { return ConfigurationSectionType.List; } }
		/// <summary>(See IConfigurationSection.ValueType)</summary>
		public override Type ValueType { get { return null; } }

		/// <summary>(See IConfigurationSection.GetLocalValue)</summary>
		public override object GetLocalValue()
		{
			// Produces a detached list of plain values, recursing through each child section.
			var local = new List<object>(_sections.Count);

			foreach (var item in _sections)
				local.Add(item.GetLocalValue());

			return local;
		}
		/// <summary>(See IConfigurationSection.Copy)</summary>
		public override IConfigurationSection Copy()
		{
			var copy = new ConfigurationCollection();

			// Deep copy: children are copied too, and the copy starts writable because IsReadOnly
			// is not carried over.
			foreach (var item in _sections)
				copy._sections.Add(item.Copy());

			return copy;
		}
		/// <summary>(See IConfigurationSection.MakeReadOnly)</summary>
		public override void MakeReadOnly()
		{
			// The flag is set before the children are locked, so this section rejects writes even
			// while children are being locked.
			IsReadOnly = true;

			foreach (var item in _sections)
				item.MakeReadOnly();
		}

		/// <summary>Attempts to parse the path as an index within the bounds of the collection.</summary>
		private bool TryGetIndex(string path, out int index)
		{
			if (path == null)
			{
				index = -1;
				return false;
			}

			// Surrounding spaces are ignored; "2" and " 2 " address the same entry, while negative
			// or past-the-end indexes fail.
			return Int32.TryParse(path.Trim(), out index) && index >= 0 && index < _sections.Count;
		}

		/// <summary>(See IConfigurationSection.TryLocalSection)</summary>
		public override bool TryLocalSection(string path, out IConfigurationSection section)
		{
			if (TryGetIndex(path, out var index))
			{
				section = _sections[index];

				return true;
			}
			else
			{
				section = null;

				return false;
			}
		}
		/// <summary>(See IConfigurationSection.SetLocal)</summary>
		public override void SetLocal(string path, IConfigurationSection value, PathExists exists = PathExists.Optional)
		{
			if (IsReadOnly)
				throw ThrowReadOnly();
			
			// Null or empty path appends; e.g. with three items the value lands at index 3.
			if (path == null || String.IsNullOrEmpty(path))
			{
				//No path just means appending a new value safely.
				_sections.Add(value);
			}
			else if (!Int32.TryParse(path.Trim(), out var index) || index < 0 || index > _sections.Count)
			{
				//Only supporting positive indexes within the collection bounds.
				throw new IndexOutOfRangeException();
			}
			else if (index == _sections.Count)
			{
				//Since we cannot be missing by definition, break if we are required to exist. Otherwise add to the end.
				if (exists == PathExists.Required)
					throw ThrowPathRequired(path);

				_sections.Add(value);
			}
			else
			{
				//If we are supposed to be missing (ie no overwrite) break. Otherwise just overwrite the value at the index location.
				if (exists == PathExists.Missing)
					throw ThrowPathMissing(path);

				_sections[index] = value;
			}

			LastModified = DateTime.UtcNow;
		}

		/// <summary>(See IConfigurationSection.Insert)</summary>
		public override void Insert(IConfigurationSection value, int? index = null)
		{
			if (IsReadOnly)
				throw ThrowReadOnly();

			// A null index appends; an explicit index goes to List.Insert, which throws outside
			// 0..Count.
			if (index == null)
				_sections.Add(value);
			else
				_sections.Insert(index.Value, value);

			LastModified = DateTime.UtcNow;
		}

		/// <summary>(See IConfigurationSection.RemoveLocal)</summary>
		public override bool RemoveLocal(string path)
		{
			if (IsReadOnly)
				throw ThrowReadOnly();

			if (TryGetIndex(path, out var index))
			{
				_sections.RemoveAt(index);

				LastModified = DateTime.UtcNow;

				return true;
			}

			return false;
		}


		public IEnumerator<IConfigurationSection> GetEnumerator()
		{
			return _sections.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return _sections.GetEnumerator();
		}

		/// <summary>Exposes an application-level iterator to support custom serialization behaviors on some collection types.</summary>
		IEnumerable<object> ICollectionSerialization.GetSerializedElements(ISerializationTypeResolver typeResolver)
		{
			foreach (var item in _sections)
				yield return item;
		}

		/// <summary>Exposes a mechanism to build from out-of-band collection values.</summary>
		void ICollectionDeserialization.AppendFromDeserialization(MapDeserializationOptions options, object item)
		{
			// Non-section items are wrapped so that every entry in the list implements
			// IConfigurationSection.
			Insert(item is IConfigurationSection entry ? entry : BuildOverflowSection(item));
		}
	}
}
