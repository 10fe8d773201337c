/*
 * Converts between a name and namespace pair and one string of the form name@namespace, with each
 * part trimmed and URI-escaped, and parses such a string back into a SerializationName.
 */
using System;

namespace Foundation.Serialization
{
    public class SerializationName : ISerializationName
    {
		public SerializationName(string name, string ns = null)
		{
			Name = name;
			Namespace = ns;
		}

		public string Name{get;set;}
		public string Namespace{get;set;}

		public string GetFullName()
		{
			return GetFullName(Name, Namespace);
		}

		/// <summary>
		/// Escaping turns any '@' inside a part into %40, so the separator stays unique; for
		/// example name "a b" with namespace "x" gives "a%20b@x". A null name throws at Trim, and a
		/// blank namespace is left off.
		/// </summary>
		public static string GetFullName(string name, string ns = null)
		{
			if (String.IsNullOrWhiteSpace(ns))
			{
				return Uri.EscapeDataString(name.Trim());
			}
			return Uri.EscapeDataString(name.Trim()) + "@" + Uri.EscapeDataString(ns.Trim());
		}

		public static SerializationName ParseFullName(string name)
		{
			if (String.IsNullOrWhiteSpace(name))
			{
				return null;
			}
			// A string from GetFullName holds at most one '@', so input that splits into three or
			// more parts returns null.
			var split = name.Split('@');
			if (split.Length == 0 || String.IsNullOrWhiteSpace(split[0]))
			{
				return null;
			}
			if (split.Length == 1)
			{
				return new SerializationName(Uri.UnescapeDataString(split[0].Trim()));
			}
			if (split.Length == 2)
			{
				var fname = Uri.UnescapeDataString(split[0].Trim());
				var ns = !String.IsNullOrWhiteSpace(split[1]) ? Uri.UnescapeDataString(split[1].Trim()) : null;
				return new SerializationName(fname, ns);
			}
			return null;
		}

	}
}
