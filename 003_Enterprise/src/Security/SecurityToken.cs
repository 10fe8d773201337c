/*
 * Holds an opaque token string, used as the record's local key, with an optional expiry, context
 * label and verifier. Tokens convert implicitly from strings and compare by Value.
 * SecurityTokenCollection holds several tokens, finds them by context and grows with +.
 */
using Enterprise.Serialization;
using System;
using System.Collections.Generic;

namespace Enterprise.Security
{
	[
	DataRoot("token"),
	PrimaryKey(DataValue.LocalKey),
	System.Runtime.Serialization.DataContract(Name = "SecurityToken", Namespace = "urn:enterprise:security"),
	]
	public class SecurityToken
	{
		public SecurityToken()
		{
		}

		public SecurityToken(string value)
		{
			this._value = value;
		}

		[
		System.Runtime.Serialization.DataMember,
		DataAttribute("expires", DataSetType.Content)
		]
		public DateTime? Expires
		{
			get;
			set;
		}
		[
		System.Runtime.Serialization.DataMember,
		DataAttribute("context", DataSetType.Content)
		]
		public string Context
		{
			get;
			set;
		}
		[
		System.Runtime.Serialization.DataMember,
		DataAttribute("verifier", DataSetType.Content)
		]
		public string Verifier
		{
			get;
			set;
		}

		/// <summary>
		/// The only member marked LocalKey, matching PrimaryKey(DataValue.LocalKey) on the class;
		/// it is written as element text rather than as an attribute.
		/// </summary>
		[
		LocalKey,
		System.Runtime.Serialization.DataMember,
		DataText("value", DataSetType.Content)
		]
		public virtual string Value
		{
			get
			{
				return this._value;
			}
			set
			{
				this._value = value;
			}
		}

		public static implicit operator SecurityToken(string token)
		{
			return new SecurityToken(token);
		}
		public static explicit operator string(SecurityToken token)
		{
			return token.Value;
		}
		/// <summary>
		/// Two nulls compare equal and one null compares unequal. Otherwise the values go through
		/// string.Compare's default culture-sensitive, case-sensitive rules, so "abc" and "ABC"
		/// differ. Expires, Context and Verifier are ignored.
		/// </summary>
		public static bool operator ==(SecurityToken left, SecurityToken right)
		{
			if ((object)left == null)
			{
				return ((object)right == null);
			}
			if ((object)right == null)
			{
				return false;
			}
			return string.Compare(left.Value, right.Value) == 0;
		}
		public static bool operator !=(SecurityToken left, SecurityToken right)
		{
			return !(left == right);
		}
		/// <summary>
		/// A null or empty string stands for no token. A null token therefore equals both "" and
		/// null, while a token whose Value is "" does not equal "", because the right side becomes
		/// null.
		/// </summary>
		public static bool operator ==(SecurityToken left, string right)
		{
			return left == (string.IsNullOrEmpty(right) ? null : new SecurityToken(right));
		}
		public static bool operator !=(SecurityToken left, string right)
		{
			return !(left == right);
		}

		/// <summary>
		/// A string argument is wrapped in a new token and compared by Value. An empty string here
		/// becomes a token with an empty Value rather than null.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is string)
			{
				SecurityToken other = (SecurityToken)(obj as string);
				return this == other;
			}
			else if (obj is SecurityToken)
			{
				SecurityToken other = obj as SecurityToken;
				return this == other;
			}
			return false;
		}
		public override string ToString()
		{
			return this.Value;
		}
		public override int GetHashCode()
		{
			return this.Value.GetHashCode();
		}

		private string _value;
	}

	[
	DataRoot("security_tokens"),
	System.Runtime.Serialization.CollectionDataContract(Name = "SecurityTokenCollection", Namespace = "urn:enterprise:security")
	]
	public class SecurityTokenCollection : List<SecurityToken>
	{
		public SecurityTokenCollection() : base()
		{ }
		public SecurityTokenCollection(int capacity) : base(capacity)
		{
		}
		public SecurityTokenCollection(IEnumerable<SecurityToken> collection) : base(collection)
		{ }

		/// <summary>
		/// Returns the first token whose Context matches without regard to case, or null when none
		/// does. A null context matches a token whose Context is also null, since string.Compare
		/// treats two nulls as equal.
		/// </summary>
		public SecurityToken Lookup(string context)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (string.Compare(context, this[i].Context, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return this[i];
				}
			}
			return null;
		}

		/// <summary>
		/// A null token converts to a null collection rather than an empty one.
		/// </summary>
		public static implicit operator SecurityTokenCollection(SecurityToken right)
		{
			if (right == null)
			{
				return null;
			}
			return new SecurityTokenCollection()
			{
				right
			};
		}

		/// <summary>
		/// Adds to and returns the left collection itself, so a += b changes the list that a refers
		/// to. A null right returns left unchanged, even when left is null. A null left with a real
		/// token yields a new one-item collection.
		/// </summary>
		public static SecurityTokenCollection operator +(SecurityTokenCollection left, SecurityToken right)
		{
			if (right == null)
			{
				return left;
			}
			if (left == null)
			{
				left = new SecurityTokenCollection();
			}
			left.Add(right);
			return left;
		}
	}
}
