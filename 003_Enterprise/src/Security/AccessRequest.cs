/*
 * Describes one access check as a serializable record: an ACL path and integer permission bits,
 * plus an optional domain, permission set name, channel and target resource instance. Each member
 * is mapped for both the project's Data* serializer and the DataContract serializer.
 * AccessRequestCollection is a plain list of such requests under its own root name.
 */
using System.Collections.Generic;
using Enterprise.Serialization;

namespace Enterprise.Security
{
	[
	DataRoot("access_request"),
	System.Runtime.Serialization.DataContract(Name = "AccessRequest", Namespace = "urn:enterprise:security")
	]
	public class AccessRequest
	{
		public AccessRequest()
		{
		}

		/// <summary>
		/// Stores the Access value as its underlying integer, so flag combinations are serialized
		/// as a number.
		/// </summary>
		public AccessRequest(string acl, Access permissions)
		{
			this.Path = acl;
			this.Permissions = (int)permissions;
		}
		/// <summary>
		/// Takes raw permission bits for callers that already hold the integer form; the value is
		/// not checked against Access.
		/// </summary>
		public AccessRequest(string acl, int permissions)
		{
			this.Path = acl;
			this.Permissions = permissions;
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
		DataProperty("path", DataSetType.Content, DataSetType.Inherit)
		]
		public string Path
		{
			get;
			set;
		}

		/// <summary>
		/// Unlike its neighbours, this member is mapped with DataAttribute rather than DataProperty
		/// and has no Inherit set.
		/// </summary>
		[
		System.Runtime.Serialization.DataMember,
		DataAttribute("permission_set", DataSetType.Content)
		]
		public string PermissionSet
		{
			get;
			set;
		}

		[
		System.Runtime.Serialization.DataMember,
		DataProperty("permissions", DataSetType.Content, DataSetType.Inherit)
		]
		public int Permissions
		{
			get;
			set;
		}

		[
		System.Runtime.Serialization.DataMember,
		DataProperty("channel", DataSetType.Content, DataSetType.Inherit)
		]
		public string Channel
		{
			get;
			set;
		}

		[
		System.Runtime.Serialization.DataMember,
		DataProperty("instance", DataSetType.Content, DataSetType.Inherit)
		]
		public SecureResourceInstance Instance
		{
			get;
			set;
		}
	}

	[
	DataRoot("access_requests"),
	System.Runtime.Serialization.CollectionDataContract(Name = "AccessRequestCollection", Namespace = "urn:enterprise:security")
	]
	public class AccessRequestCollection : List<AccessRequest>
	{
		public AccessRequestCollection() : base()
		{
		}
		public AccessRequestCollection(int capacity) : base(capacity)
		{
		}
		public AccessRequestCollection(IEnumerable<AccessRequest> collection) : base(collection)
		{
		}
	}
}
