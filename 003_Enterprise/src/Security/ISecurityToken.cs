using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Enterprise.Security
{
  /// <summary>
  /// Represents the denotation for the requested operation to be performed on an item or service endpoint
  /// </summary>
  [Flags]
  [DataContract(Name = "Access", Namespace = "urn:enterprise:security")]
  public enum Access
  {
    /// <summary>
    /// Indicates that the executting flow has full right to access the specified resource
    /// </summary>
    [EnumMember]
    FullControl = -1,

    /// <summary>
    /// Indicates that the executing flow does not hvae access to perform the requested operation
    /// on the specified resource
    /// </summary>
    [EnumMember]
    None = 0,

    /// <summary>
    /// Indicates that the executing flow has the ability to create the specified resource
    /// </summary>
    [EnumMember]
    Create = 1,

    /// <summary>
    /// Indicates that the executing flow has the ability to read the specified resource
    /// </summary>
    [EnumMember]
    Read = 2,

    /// <summary>
    /// Indicates that the executing flow has the ability to alter the specified resource
    /// </summary>
    [EnumMember]
    Update = 4,

    /// <summary>
    /// Indicates that the excuting flow has the ability to delete or mark as delete the specified resource
    /// </summary>
    [EnumMember]
    Delete = 8,

    /// <summary>
    /// Indicates that the executing flow has the ability to execute the specified endpoint resource
    /// </summary>
    [EnumMember]
    Execute = 16,

		/// <summary>
		/// Save is a combined value, Create | Update = 5, and not a separate bit. Testing for it
		/// needs both bits.
		/// </summary>
		[EnumMember]
	  Save = Create | Update,

    /// <summary>
    /// Indicates that the executing flow has the ability to read a collection of children from the specified resource endpoint
    /// </summary>
    [EnumMember]
    ReadChildren = 32,

    /// <summary>
    /// Indicates that the executing flow has the ability to create a collection of children from the specified resource endpoint
    /// </summary>
    [EnumMember]
    CreateChild = 64,

    /// <summary>
    /// Indicates that the executing flow has the ability to update a collection of children from the specified resource endpoint
    /// </summary>
    [EnumMember]
    UpdateChild = 128,

    /// <summary>
    /// Indicates that the executing flow has the ability to delete a collection of children from the specified resource endpoint
    /// </summary>
    [EnumMember]
    DeleteChild = 256,

    /// <summary>
    /// Indicates that the executing context has access to modify permission settings on the specified entity or endpoint.
    /// </summary>
    [EnumMember]
    ModifyPermissions = 512,

    /// <summary>
    /// Indicates that the executing context has access to impersonate the requested target on the specified endpoint
    /// </summary>
    [EnumMember]
    Impersonate = 1024,

		/// <summary>
		/// The bits continue doubling from 2048 up to 262144, one right per bit. A new right needs
		/// the next unused power of two.
		/// </summary>
		[EnumMember]
		Publish = 2048,

		[EnumMember]
		Revoke = 4096,

		[EnumMember]
		Deprecate = 8192,

		[EnumMember]
		Archive = 16384,

		[EnumMember]
		Approve = 32768,

		/// <summary>
		/// Deny is a right to deny, stored as a bit. It does not cancel other bits in the same
		/// value.
		/// </summary>
		[EnumMember]
		Deny = 65536,

		[EnumMember]
		TakeOwnership = 131072,

		/// <summary>
		/// This is the highest bit in use. FullControl is -1 with all bits set, so it contains
		/// every right, including any added later.
		/// </summary>
		[EnumMember]
		Assign = 262144
  }

  /// <summary>
  /// The outcome of a permission check, ranked from Denied at -1 up to Granted at 2.
  /// </summary>
  [DataContract(Name = "AccessLevel", Namespace = "urn:enterprise:security")]
  public enum AccessLevel
  {
    /// <summary>
    /// Indicates that the exectution context has been denied access to the specified resource.
    /// </summary>
    [EnumMember]
    Denied  = -1,

    /// <summary>
    /// INdicates that the executing context neither has nor has been denied access to the specified resource.
    /// </summary>
    [EnumMember]
    None    = 0,

    /// <summary>
    /// INdicates that the executing context has a general permission to the specified resource stored in either
    /// a DENY or ALLOW based permission set.
    /// </summary>
    [EnumMember]
    Allowed = 1,

    /// <summary>
    /// Indicates that the executing context has an explicit permission to the specified resource.
    /// </summary>
    [EnumMember]
    Granted = 2
  }

  /// <summary>
  /// Ordered trust levels, so higher numbers mean stronger authentication and comparisons with &lt;
  /// and &gt; follow that order.
  /// </summary>
  [DataContract(Name = "TrustLevel", Namespace = "urn:enterprise:security")]
  public enum TrustLevel
  {
    /// <summary>
    /// No authenticity exists
    /// </summary>
    [EnumMember]
    None = 0,

    /// <summary>
    /// Very low level of authenticity
    /// </summary>
    [EnumMember]
    Minimal = 1,

    /// <summary>
    /// The minimum level of authenticity typically required for access
    /// </summary>
    [EnumMember]
    Low = 2,

    /// <summary>
    /// An intermediate step between Low and Medium.
    /// </summary>
    [EnumMember]
    MediumLow = 3,

    /// <summary>
    /// The normal, "typical" level of authenticity for full access
    /// </summary>
    [EnumMember]
    Medium = 4,

    /// <summary>
    /// An intermediate step between Medium and High.
    /// </summary>
    [EnumMember]
    MediumHigh = 5,

    /// <summary>
    /// The highest level of authenticity in the typical derivation (e.g. user + geolocation, or activepki)
    /// </summary>
    [EnumMember]
    High = 6,

    /// <summary>
    /// Authentication with highest level of detail used by a certificate authority is required for access
    /// </summary>
    [EnumMember]
    Full      = 7
  }
}
