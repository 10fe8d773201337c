/*
 * Wraps a device token string with nullable expiry and verified values, marks Value as the local
 * key, and gives the type value semantics: strings convert to tokens implicitly, and equality,
 * hashing and ToString all work on Value.
 */
using Enterprise.Serialization;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Enterprise.Security
{
	/// <summary>
	/// The device token.
	/// </summary>
    [DataRoot("token")]
	[PrimaryKey(DataValue.LocalKey)]
	[DataContract(Name="DeviceToken", Namespace="urn:enterprise:security")]
	public class DeviceToken
	{
        string _value;

		public DeviceToken()
		{
		}

		public DeviceToken(string value)
		{
			_value = value;
		}

        /// <summary>
        /// Expiration for the token.
        /// </summary>
        [DataMember]
        [DataAttribute("expires", DataSetType.Optional)]
        public DateTime? Expires
        {
            get;
            set;
        }

        /// <summary>
        /// Verified...
        /// </summary>
        [DataMember]
        [DataAttribute("verified", DataSetType.Optional)]
        public bool? Verified
        {
            get;
            set;
        }

        /// <summary>
        /// Value of the device token.
        /// </summary>
        [LocalKey]
        [DataMember]
        [DataText("value", DataSetType.Optional)]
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

		public static implicit operator DeviceToken(String token)
		{
            return new DeviceToken(token);
		}

		/// <summary>
		/// Reads Value directly, so a null token throws NullReferenceException here.
		/// </summary>
		public static explicit operator string(DeviceToken token)
		{
            return token.Value;
		}

		/// <summary>
		/// Two null references are equal and a single null is not; otherwise Value is compared with
		/// the default case-sensitive, culture-sensitive string.Compare, where two null values also
		/// count as equal.
		/// </summary>
		public static bool operator ==(DeviceToken left, DeviceToken right)
		{
            if (ReferenceEquals(left, null))
				return ReferenceEquals(right, null);

            if (ReferenceEquals(right, null))
				return false;

            return string.Compare(left.Value, right.Value) == 0;
		}

		public static bool operator !=(DeviceToken left, DeviceToken right)
		{
			return !(left == right);
		}

		/// <summary>
		/// A null or empty string is treated as a null token, so a null token equals both null and
		/// "", while a token whose Value is "" equals neither.
		/// </summary>
		public static bool operator ==(DeviceToken left, string right)
		{
            // Convert from the providerToken if the value is not null.
            return left == ((string.IsNullOrEmpty(right)) ? null : new DeviceToken(right));
		}

		public static bool operator !=(DeviceToken left, string right)
		{
			return !(left == right);
		}

		/// <summary>
		/// A string goes through the implicit conversion and then the token-to-token operator, so
		/// unlike the string operator an empty string here matches a token whose Value is empty;
		/// any other type is unequal.
		/// </summary>
		public override bool Equals(object obj)
		{
            if (obj is String)
            {
                var tokenString = (DeviceToken)(obj as String);
                return (this == tokenString);
            }

            if (obj is DeviceToken)
            {
                var token = obj as DeviceToken;
                return (this == token);
            }

            return false;
		}

		public override string ToString()
		{
            return this.Value;
		}

		/// <summary>
		/// A null Value hashes as the empty string; equal tokens have equal values, so their hash
		/// codes agree.
		/// </summary>
		public override int GetHashCode()
		{
            return (this.Value ?? string.Empty).GetHashCode();
		}
	}
}
