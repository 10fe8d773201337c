using System.Linq;
using System.Runtime.Serialization;

namespace Enterprise
{
	/// <summary>
	/// Denotes wether a relationship should be applied as a Many-to-One, One-to-Many, or Many-to-Many relation
	/// </summary>
	[DataContract( Name = "RelationshipDirection", Namespace = "urn:enterprise" )]
	public enum RelationshipDirection
	{
		/// <summary>
		/// Specifies that the relationship should flow from child-to-parent or more dependent 
		/// to less dependent
		/// </summary>
		[EnumMember]
		Forward = 0,

		/// <summary>
		/// Specifies that the relationship should flow from parent-to-child, less dependent
		/// to more dependent, or Many-to-Many
		/// </summary>
		[EnumMember]
		Reverse = 1,

		/// <summary>
		/// Specifies that a relationship does not have dependents and is designed for Many-to-Many queries
		/// </summary>
		[EnumMember]
		Lateral = 2
	}

	/// <summary>
	/// Sort order for query results. Ascending is 0, so an unset value sorts ascending.
	/// </summary>
	[DataContract( Name = "SortDirection", Namespace = "urn:enterprise" )]
	public enum SortDirection
	{
		/// <summary>
		/// Specifies that data should be sorted in ascending order
		/// </summary>
		[EnumMember]
		Ascending = 0,

		/// <summary>
		/// Specifies that data should be sorted in descending order
		/// </summary>
		[EnumMember]
		Descending = 1
	}

	/// <summary>
	/// Kind of link between two entities. The numeric values are the serialized contract, so keep
	/// them stable.
	/// </summary>
	[DataContract( Name = "RelationshipTopology", Namespace = "urn:enterprise" )]
	public enum RelationshipTopology
	{
		/// <summary>
		/// Zero, and so the default when no topology is set.
		/// </summary>
		[EnumMember]
		Reference = 0,


		/// <summary>
		/// Specifies that like a forest created from a root survey point, a hierarchical relationship flows from parent to child
		/// in which a child must have a different parent-instance
		/// </summary>
		[EnumMember]
		Tree = 1,

		/// <summary>
		/// Specifies that a dependency relationship flows from parent to child, like a tree but allows an object instance to have
		/// multiple parents
		/// </summary>
		[EnumMember]
		Dependency = 2,

		/// <summary>
		/// Each value from here onward names the kind of link only. The enum shows no rule that
		/// enforces any of them.
		/// </summary>
		[EnumMember]
		Redirection = 3,

		[EnumMember]
		Usage = 4,
		
		[EnumMember]
		Creation = 5,

		[EnumMember]
		Access = 6,

		[EnumMember]
		Editing = 7,

		[EnumMember]
		Deletion = 8,

		[EnumMember]
		Influence = 9,

		/// <summary>
		/// Succession, Inheritance and Hierarchy are distinct values, even though their meanings
		/// overlap.
		/// </summary>
		[EnumMember]
		Succession = 10,

		[EnumMember]
		Implementation = 11,

		[EnumMember]
		Inheritance = 12,

		[EnumMember]
		Containment = 13,

		[EnumMember]
		Ownership = 14,

		[EnumMember]
		Membership = 15,

		[EnumMember]
		Claim = 16,

		[EnumMember]
		Connection = 17,

		[EnumMember]
		Advertisement = 18,

		[EnumMember]
		Recommendation = 19,

		[EnumMember]
		Binding = 20,

		[EnumMember]
		Hosting = 21,

		[EnumMember]
		Delegation = 22,

		/// <summary>
		/// Aggregation and Composition are separate codes, so callers must choose one explicitly.
		/// </summary>
		[EnumMember]
		Aggregation = 23,

		[EnumMember]
		Composition = 24,

		[EnumMember]
		Realization = 25,

		[EnumMember]
		Hierarchy = 26,

		[EnumMember]
		Merge = 27,

		/// <summary>
		/// This is the highest value. Add new members after it and never renumber existing ones.
		/// </summary>
		[EnumMember]
		Subscription = 28
	}
}
