/*
 * Models credentials for an external system: fixed fields such as uri, username, API key, password
 * and signature settings, plus a list of free-form key and value parameters.
 * SystemParameterCollection allows repeated keys. A lookup by key gathers every match into a
 * SystemParameterResult, which joins the matches as text or yields a single value. Removing by key
 * drops every match. Key matching ignores case unless another StringComparison is passed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Enterprise.Serialization;

namespace Enterprise.Security
{
	[
	DataRoot("credentials"),
	System.Runtime.Serialization.DataContract(Name = "SystemCredentials", Namespace = "urn:enterprise:security")
	]
	public class SystemCredentials
	{
		/// <summary>
		/// Starts with an empty parameter list so callers can add entries straight away.
		/// </summary>
		public SystemCredentials()
		{
			this.Parameters = new SystemParameterCollection();
		}

		[
		System.Runtime.Serialization.DataMember,
		DataProperty("uri", DataSetType.Content, DataSetType.Inherit)
		]
		public string Uri
		{
			get;
			set;
		}
		[
		System.Runtime.Serialization.DataMember,
		DataProperty("username", DataSetType.Content, DataSetType.Inherit)
		]
		public string Username
		{
			get;
			set;
		}
		[
		System.Runtime.Serialization.DataMember,
		DataProperty("api_key", DataSetType.Content, DataSetType.Inherit)
		]
		public string ApiKey
		{
			get;
			set;
		}
		[
		System.Runtime.Serialization.DataMember,
		DataProperty("password", DataSetType.Content, DataSetType.Inherit)
		]
		public string Password
		{
			get;
			set;
		}
		[
		System.Runtime.Serialization.DataMember,
		DataProperty("domain", DataSetType.Content, DataSetType.Inherit)
		]
		public string Domain
		{
			get;
			set;
		}
		[
		System.Runtime.Serialization.DataMember,
		DataProperty("signature", DataSetType.Content, DataSetType.Inherit)
		]
		public string Signature
		{
			get;
			set;
		}
		[
		System.Runtime.Serialization.DataMember,
		DataProperty("signature_method", DataSetType.Content, DataSetType.Inherit)
		]
		public string SignatureMethod
		{
			get;
			set;
		}
		[
		System.Runtime.Serialization.DataMember,
		DataProperty("authentication_mode", DataSetType.Content, DataSetType.Inherit)
		]
		public string AuthenticationMode
		{
			get;
			set;
		}
		[
		System.Runtime.Serialization.DataMember,
		DataProperty("authentication_version", DataSetType.Content, DataSetType.Inherit)
		]
		public string AuthenticationVersion
		{
			get;
			set;
		}
		[
		System.Runtime.Serialization.DataMember,
		DataProperty("authentication_callback", DataSetType.Content, DataSetType.Inherit)
		]
		public string AuthenticationCallback
		{
			get;
			set;
		}

		/// <summary>
		/// Serialized as a "parameters" element, with each entry written as an "add" element.
		/// </summary>
		[
		System.Runtime.Serialization.DataMember,
		DataProperty("parameters", DataSetType.Content, DataSetType.Inherit),
		Enterprise.Serialization.DataEnumeration("add", DataSetType.Content, DataSetType.Inherit)
		]
		public SystemParameterCollection Parameters
		{
			get;
			set;
		}
	}

	[
	DataRoot("system_parameter"),
	System.Runtime.Serialization.DataContract(Name = "SystemParameter", Namespace = "urn:enterprise:security")
	]
	public class SystemParameter
	{
		public SystemParameter()
		{
		}
		public SystemParameter(string key, string value)
		{
			this.Key = key;
			this.Value = value;
		}

		[
		System.Runtime.Serialization.DataMember,
		DataAttribute("key", DataSetType.Content),
		]
		public string Key
		{
			get;
			set;
		}
		/// <summary>
		/// Mapped with DataText, so the value is the element's text while Key is written as an
		/// attribute.
		/// </summary>
		[
		System.Runtime.Serialization.DataMember,
		DataText()
		]
		public string Value
		{
			get;
			set;
		}
	}

	[
	DataRoot("parameters"),
	DataEnumeration("add", DataSetType.Content, DataSetType.Inherit),
	System.Runtime.Serialization.CollectionDataContract(Name = "SystemParameterCollection", Namespace = "urn:enterprise:security")
	]
	public class SystemParameterCollection : List<SystemParameter>
	{
		/// <summary>
		/// Appends without checking for an existing key, so adding "a" twice keeps both entries.
		/// </summary>
		public void Add(string key, string value)
		{
			this.Add(new SystemParameter(key, value));
		}
		/// <summary>
		/// Walks backwards so RemoveAt does not shift entries still to be checked. Every matching
		/// entry is removed, not just the first.
		/// </summary>
		public void Remove(string key, StringComparison compare = StringComparison.OrdinalIgnoreCase)
		{
			for (int i = this.Count - 1; i >= 0; i--)
			{
				if (string.Compare(this[i].Key, key, compare) == 0)
				{
					this.RemoveAt(i);
				}
			}
		}
		/// <summary>
		/// Never returns null; with no match the result is empty. Because the scan runs from the
		/// end, values come back newest first. After Add("a","1") and Add("A","2"), this["a"] holds
		/// "2" then "1", and reading Value on it throws.
		/// </summary>
		public SystemParameterResult this[string key, StringComparison compare = StringComparison.OrdinalIgnoreCase]
		{
			get
			{
				SystemParameterResult result = new SystemParameterResult()
				{
					Name = key
				};
				for (int i = this.Count - 1; i >= 0; i--)
				{
					if (string.Compare(this[i].Key, key, compare) == 0)
					{
						result.Add(this[i].Value);
					}
				}
				return result;
			}
		}
	}

	public class SystemParameterResult : List<string>
	{
		public string Name
		{
			get;
			internal set;
		}

		/// <summary>
		/// Throws ArgumentException when more than one value was gathered, returns the value when
		/// there is exactly one, and returns null when there are none.
		/// </summary>
		public string Value
		{
			get
			{
				if (this.Count > 1)
				{
					throw new ArgumentException("This parameter contains multiple values.");
				}
				if (this.Count == 1)
				{
					return this[0];
				}
				return null;
			}
		}
		public override string ToString()
		{
			return this.ToString(",");
		}
		/// <summary>
		/// Skips null entries without leaving an empty slot: values "2", null, "1" with the default
		/// comma give "2,1".
		/// </summary>
		public string ToString(string delimiter)
		{
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i] != null)
				{
					if (builder.Length > 0)
					{
						builder.Append(delimiter);
					}
					builder.Append(this[i]);
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// Goes through Value, so converting a result that holds several values to string throws
		/// instead of joining them.
		/// </summary>
		public static implicit operator string(SystemParameterResult right)
		{
			return right.Value;
		}
	}
}
