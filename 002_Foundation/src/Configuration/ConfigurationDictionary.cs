/*
 * Holds configuration subsections under string keys and supports lookup, replacement, removal,
 * copying and serialization. SetLocal picks overwrite or add by whether the key already exists,
 * checked against the PathExists mode. Insert is rejected, since keys have no position.
 * MakeReadOnly and Copy recurse into each child section, so freezing or cloning covers the whole
 * subtree. Deserialized pairs go through Set, and values that are not sections are wrapped by
 * BuildOverflowSection.
 */
using Foundation.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Foundation.Configuration
{
	/// <summary>Implements a keyed dictionary of values (including subsections) within the core configuration model.</summary>
	[DataObject("configuration_section")]
	public class ConfigurationDictionary : ConfigurationSection, IEnumerable<KeyValuePair<string, IConfigurationSection>>, ICustomDictionarySerialization, IDictionaryDeserialization, IDictionarySerialization
	{
		/// <summary>
		/// Keys use the default string comparer, so lookups are ordinal and case-sensitive.
		/// </summary>
		private Dictionary<string, IConfigurationSection> _sections = new Dictionary<string, IConfigurationSection>();

		/// <summary>Flags what type of content this section supports.</summary>
		public override ConfigurationSectionType SectionType { get { return ConfigurationSectionType.Dictionary; } }
		/// <summary>(See IConfigurationSection.ValueType)</summary>
		public override Type ValueType { get { return null; } }

		/// <summary>(See IConfigurationSection.GetLocalValue)</summary>
		public override object GetLocalValue()
		{
			// Each child is flattened through its own GetLocalValue, so a key holding a two-item
			// list becomes a List<object> of two plain values.
			var local = new Dictionary<string, object>(_sections.Count);

			foreach (var entry in _sections)
				local.Add(entry.Key, entry.Value.GetLocalValue());

			return local;
		}
		/// <summary>(See IConfigurationSection.Copy)</summary>
		public override IConfigurationSection Copy()
		{
			var copy = new ConfigurationDictionary();

			// Each child is cloned through its own Copy, so the copy recurses over the subtree.
			foreach (var entry in _sections)
				copy._sections.Add(entry.Key, entry.Value.Copy());

			return copy;
		}
		/// <summary>(See IConfigurationSection.MakeReadOnly)</summary>
		public override void MakeReadOnly()
		{
			// The flag is set here and then pushed to every child, so the whole subtree refuses
			// later edits.
			IsReadOnly = true;

			foreach (var entry in _sections)
				entry.Value.MakeReadOnly();
		}

		/// <summary>(See IConfigurationSection.TryLocalSection)</summary>
		public override bool TryLocalSection(string path, out IConfigurationSection section)
		{
			// A null path makes the dictionary throw ArgumentNullException instead of returning
			// false.
			return _sections.TryGetValue(path, out section);
		}
		/// <summary>(See IConfigurationSection.SetLocal)</summary>
		public override void SetLocal(string path, IConfigurationSection value, PathExists exists = PathExists.Optional)
		{
			if (IsReadOnly)
				throw ThrowReadOnly();

			// An existing key with Missing throws because it forbids overwriting. An absent key
			// with Required throws. Optional allows both.
			if (_sections.ContainsKey(path))
			{
				if (exists == PathExists.Missing)
					throw ThrowPathMissing(path);
				
				_sections[path] = value;
			}
			else
			{
				if (exists == PathExists.Required)
					throw ThrowPathRequired(path);

				_sections.Add(path, value);
			}

			LastModified = DateTime.UtcNow;
		}

		/// <summary>(See IConfigurationSection.RemoveLocal)</summary>
		public override bool RemoveLocal(string path)
		{
			if (IsReadOnly)
				throw ThrowReadOnly();

			// The timestamp changes only when a key was actually removed. An absent key just
			// returns false.
			if (_sections.Remove(path))
			{
				LastModified = DateTime.UtcNow;

				return true;
			}

			return false;
		}

		/// <summary>(See IConfigurationSection.Insert) A dictionary has no index to insert at.</summary>
		public override void Insert(IConfigurationSection value, int? index = null)
		{
			if (IsReadOnly)
				throw ThrowReadOnly();

			// The read-only check runs first, so a frozen dictionary reports read-only rather than
			// unsupported.
			throw new NotSupportedException();
		}


		public IEnumerator<KeyValuePair<string, IConfigurationSection>> GetEnumerator()
		{
			return _sections.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return _sections.GetEnumerator();
		}

		/// <summary>Exposes an application-level iterator to support custom serialization behaviors on some dictionary types.</summary>
		IEnumerable<KeyValuePair<string, object>> IDictionarySerialization.GetSerializedPairs(ISerializationTypeResolver typeResolver)
		{
			// Yields the section objects themselves, not their local values, and leaves each
			// section to the serializer.
			foreach (var item in _sections)
				yield return new KeyValuePair<string, object>(item.Key, item.Value);
		}

		/// <summary>Exposes a mechanism to build from out-of-band dictionary values.</summary>
		void IDictionaryDeserialization.AppendFromDeserialization(MapDeserializationOptions options, string key, object value)
		{
			Set(key, value is IConfigurationSection entry ? entry : BuildOverflowSection(value));
		}
	}
}
