/*
 * Holds a session token string with an optional expiry; ToString returns the raw value and the
 * hash code comes from the value, while Equals is not overridden, so equality stays by reference.
 */
using System;
using System.Xml.Serialization;

namespace Enterprise.Security.Sessions
{
	/// <summary>
	/// A session token.
	/// </summary>
	public class SessionToken
	{
        string _value;

		public SessionToken()
		{
		}

		public SessionToken(string value)
		{
			_value = value;
		}

		/// <summary>
		/// Optional expiration date.
		/// </summary>
        public DateTime? Expires
		{
			get;
			set;
		}

		/// <summary>
		/// Session token.
		/// </summary>
        public virtual string Value
		{
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
		}

		public override string ToString()
		{
            return this.Value;
		}

		/// <summary>
		/// A null Value hashes the same as an empty one.
		/// </summary>
		public override int GetHashCode()
		{
            return (this.Value ?? string.Empty).GetHashCode();
		}
	}
}
