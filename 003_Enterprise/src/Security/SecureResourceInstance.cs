/*
 * Identifies a secured resource by a type name and an OpenIdentifier, with value equality that
 * ignores the case of the type. Equals and the == and != operators agree: two instances are equal
 * when their types match case-insensitively and their Ids compare equal under ==.
 */
using Enterprise.Reflection;
using Enterprise.Serialization;
using System;
using System.Linq;
using System.Text;

namespace Enterprise.Security
{
	[
	DataRoot("secure_resource"),
	System.Runtime.Serialization.DataContract(Name = "SecureResourceInstance", Namespace = "urn:enterprise:security")
	]
	public class SecureResourceInstance
	{
		public SecureResourceInstance()
		{
		}

		public SecureResourceInstance(string type, OpenIdentifier id)
		{
			this.Type = type;
			this.Id = id;
		}

		[
		System.Runtime.Serialization.DataMember,
		DataProperty("type", DataSetType.Content, DataSetType.Inherit)
		]
		public string Type
		{
			get;
			set;
		}
		[
		System.Runtime.Serialization.DataMember,
		DataProperty("id", DataSetType.Content, DataSetType.Inherit)
		]
		public OpenIdentifier Id
		{
			get;
			set;
		}

		/// <summary>
		/// Joins the non-blank parts with " - ". A type "document" with a null Id gives "document",
		/// and a blank type with an Id gives the Id text alone.
		/// </summary>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			if (!string.IsNullOrWhiteSpace(this.Type))
			{
				builder.Append(this.Type);
			}
			if (this.Id != null)
			{
				if (builder.Length > 0)
				{
					builder.Append(" - ");
				}
				builder.Append(this.Id.ToString());
			}
			return builder.ToString();
		}

		/// <summary>
		/// The hash is taken from the type alone, without regard to case, so equal instances
		/// always hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return this.Type == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(this.Type);
		}
		/// <summary>
		/// Arguments that are not SecureResourceInstance, null included, fall back to reference
		/// equality, which returns false for them.
		/// </summary>
		public override bool Equals(object obj)
		{
			SecureResourceInstance other = obj as SecureResourceInstance;
			if (other != null)
			{
				return string.Equals(this.Type, other.Type, StringComparison.OrdinalIgnoreCase) && this.Id == other.Id;
			}
			return base.Equals(obj);
		}

		/// <summary>
		/// Casting to object makes the null test compare references; using == on the typed operands
		/// would call this operator again and recurse.
		/// </summary>
		public static bool operator ==(SecureResourceInstance left, SecureResourceInstance right)
		{
			if ((object)left == null)
			{
				return ((object)right == null);
			}
			return left.Equals(right);
		}
		public static bool operator !=(SecureResourceInstance left, SecureResourceInstance right)
		{
			if ((object)left == null)
			{
				return ((object)right != null);
			}
			return !left.Equals(right);
		}
	}
}
