/*
 * Identifies a security principal within a domain by an OpenIdentifier, with an optional principal
 * name. Equality takes the domain case-insensitively plus the identifier under ==. Principal plays
 * no part in Equals, the operators or the hash, so two contexts that differ only in Principal are
 * equal.
 */
using Enterprise.Serialization;
using System;

namespace Enterprise.Security
{
	[
	DataRoot("sid"),
	System.Runtime.Serialization.DataContract(Name = "SecurityContext", Namespace = "urn:enterprise:security")
	]
	public class SecurityContext
	{
		public SecurityContext()
		{
		}

		public SecurityContext(string domain, OpenIdentifier sid)
		{
			this.Domain = domain;
			this.SecurityIdentifier = sid;
		}

		[
		System.Runtime.Serialization.DataMember,
		DataProperty("domain", DataSetType.Content, DataSetType.Inherit)]
		public string Domain
		{
			get;
			set;
		}
		[
		System.Runtime.Serialization.DataMember,
		DataProperty("id", DataSetType.Content, DataSetType.Inherit)]
		public OpenIdentifier SecurityIdentifier
		{
			get;
			set;
		}

		[
		System.Runtime.Serialization.DataMember,
		DataProperty("principal", DataSetType.Content, DataSetType.Inherit)
		]
		public string Principal
		{
			get;
			set;
		}

		public override int GetHashCode()
		{
			// The hash uses only the domain, without regard to case, so equal contexts
			// hash the same.
			return this.Domain == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(this.Domain);
		}
		/// <summary>
		/// Anything that is not a SecurityContext, null included, falls to reference equality and
		/// so compares unequal.
		/// </summary>
		public override bool Equals(object obj)
		{
			SecurityContext other = obj as SecurityContext;
			if (other != null)
			{
				return string.Equals(this.Domain, other.Domain, StringComparison.OrdinalIgnoreCase) && this.SecurityIdentifier == other.SecurityIdentifier;
			}
			return base.Equals(obj);
		}
		/// <summary>
		/// The object casts test for null by reference; comparing the typed values with == here
		/// would re-enter this operator.
		/// </summary>
		public static bool operator ==(SecurityContext left, SecurityContext right)
		{
			if ((object)left == null)
			{
				return ((object)right == null);
			}
			return left.Equals(right);
		}
		public static bool operator !=(SecurityContext left, SecurityContext right)
		{
			if ((object)left == null)
			{
				return ((object)right != null);
			}
			return !left.Equals(right);
		}
	}
}
