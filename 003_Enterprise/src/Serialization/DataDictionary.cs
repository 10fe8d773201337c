using Enterprise.Security;
using System;
using System.Collections.Generic;

namespace Enterprise.Serialization
{
  /// <summary>
  /// The kind of key a data member is identified by.
  /// </summary>
  public enum DataKeyType
  {
    Local    = 0,
    Global    = 1,
    Friendly    = 2,
    Named    = 3
  }

  /// <summary>
  /// Flags for choosing output sections. Inherit is 0, so it carries no bits and defers to the
  /// containing set.
  /// </summary>
  [Flags]
  public enum DataSetType
  {
    /// <summary>
    /// All is every bit set, so it also covers any flag added later.
    /// </summary>
    All      = ~0x0,
    Inherit    = 0x0,

    /// <summary>
    /// Content, Header and Verbose each take a single bit, so they combine freely, for example
    /// Content | Header = 3.
    /// </summary>
    Content    = 0x01,
    Header    = 0x02,
    Verbose    = 0x04,

    /// <summary>
    /// No set. As the output of a member it adds nothing, so the member's value inherits the
    /// containing sets, the same as Inherit.
    /// </summary>
    None    = Inherit,
    Never    = Inherit,
    Null    = Inherit,

    /// <summary>
    /// Direction: In marks a member that is read from a message, Out one that is written to it. A
    /// serializer asked for Out writes only the members that carry Out.
    /// </summary>
    In    = 0x08,
    Out    = 0x10,
    Read    = In,
    InBound    = In,
    OnSend    = Out,

    /// <summary>
    /// Sets a member can be grouped in. Message and Sync members go both ways, so they also carry
    /// In and Out. Always is every set.
    /// </summary>
    Key    = 0x20,
    Optional    = 0x40,
    Message    = 0x80 | In | Out,
    Sync    = 0x100 | In | Out,
    Online    = 0x200,
    Explicit    = 0x400,
    Csv    = 0x800,
    Xml    = 0x1000,
    Always    = All
  }

  /// <summary>
  /// How a member's value is written. The key kinds match DataKeyType, shifted up by one.
  /// </summary>
  public enum DataValue
  {
    Standard    = 0,
    /// <summary>
    /// The member's own object, unconverted; the same as Standard.
    /// </summary>
    ObjectType    = Standard,
    LocalKey    = 1,
    GlobalKey    = 2,
    FriendlyKey    = 3,
    NamedKey    = 4,
    ParsableString    = 5,
    PropertyOrField    = 6,
    ToString    = 7
  }

  /// <summary>
  /// Turns serialized text and its format string back into an object.
  /// </summary>
  public delegate object DeserializationParser( string data, string format );

  /// <summary>
  /// Points a member at its key or value source, with the target name and an optional format.
  /// </summary>
  public interface IDataKeyReference
  {
    DataValue Value { get; }

    string TargetName { get; }

    string Format { get; }
  }

	/// <summary>
	/// Specifies an interface which, if applied to a class, denotes a destructuring-type of mapping
	/// 
	/// Each output map must be strictly specified in terms of how each string-denoted mapping should
	/// be generated, utilizing programmer-friendly declarative names for mappings and subsets.
	/// </summary>
  public interface IDataOutputMap
  {
		/// <summary>
		/// Specifies that if a mapping type is applied (e.g. in a system of subsets) then the internal
		/// default value should be used rather than a set of provided values
		/// </summary>
    bool InheritOutput { get; set; }

		/// <summary>
		/// Specifies a system of primary mapping where each subset is a subcomponent of a containing
		/// output
		/// </summary>
		HashSet<DataSetType> OutputData { get; }

		/// <summary>
		/// Specifies an alternative and optional subset of mapping that is independent of any other mapping
		/// </summary>
		HashSet<string> OutputCustom { get; }
	}

}
