using System;
using Enterprise.Security;
using Enterprise.Serialization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Enterprise
{
	/// <summary>
	/// General resolution of a value that could be expressed in various levels of precision or accuracy, including
	/// clear or obscure denotation as a character or digit, achieved through selection of 8, 16, 32, or 64 bit precision
	/// </summary>
	public enum IdentifierType
	{
	  /// <summary>
	  /// Denotes an invalid value-type
	  /// </summary>
	  [EnumMember]
	  Empty = -1,

	  /// <summary>
	  /// Requires resolution by another process, such as interpretation of a numeric format, value-conversion
	  /// or string parsing
	  /// </summary>
	  [EnumMember]
	  Unknown = 0,

	  /// <summary>
	  /// A series of unsigned bytes (i.e. contiguous addressable space in memory) that represents binary data
	  /// </summary>
	  [EnumMember]
	  Binary = 1,

	  /// <summary>
	  /// A general 8-bit true or false denotation
	  /// </summary>
	  [EnumMember]
	  Boolean = 3,

	  /// <summary>
	  /// An unsigned 16-bit element meant to contain pure binary (i.e. non-numeric) data, such as in the form of
	  /// UTF-16 encoded text
	  /// </summary>
	  [EnumMember]
	  Char = 4,

	  /// <summary>
	  /// An 8-bit signed (i.e. negative and positive numeric range) value that ranges from -128&ndash;127
	  /// </summary>
	  [EnumMember]
	  SByte = 5,

	  /// <summary>
	  /// An unsigned 8-bit (i.e. positive only numeric range) value that ranges from 0&ndash;255
	  /// </summary>
	  [EnumMember]
	  Byte = 6,

	  /// <summary>
	  /// A 16-bit signed (i.e. negative and positive numeric range) value that ranges from -32,768&ndash;32,767
	  /// </summary>
	  [EnumMember]
	  Int16 = 7,

	  /// <summary>
	  /// An unsigned 16-bit (i.e. positive only numeric range) value that ranges from 0&ndash;65,535 
	  /// </summary>
	  [EnumMember]
	  UInt16 = 8,

	  /// <summary>
	  /// A 32-bit signed (i.e. negative and positive numeric range) value that ranges from -2,147,483,648&ndash;2,147,483,647
	  /// </summary>
	  [EnumMember]
	  Int32 = 9,

	  /// <summary>
	  /// An unsigned 32-bit (i.e. positive only numeric range) value that ranges from 0&ndash;4,294,967,295
	  /// </summary>
	  [EnumMember]
	  UInt32 = 10,

	  /// <summary>
	  /// A 64-bit signed (i.e. negative and positive numeric range) value that ranges from -9,223,372,036,854,775,808&ndash;9,223,372,036,854,775,807
	  /// </summary>
	  [EnumMember]
	  Int64 = 11,

	  /// <summary>
	  /// An unsigned 64-bit (i.e. positive only numeric range) value that ranges from 0&ndash;18,446,744,073,709,551,615
	  /// </summary>
	  [EnumMember]
	  UInt64 = 12,

	  /// <summary>
	  /// A 32-bit IEEE 754 floating-point number that can represent values ranging from negative 3.402823e38 to 
	  /// positive3.402823e38, and that has a minimum positive value of 1.175494e-38
          /// </summary>
	  [EnumMember]
	  Single = 13,

	  /// <summary>
	  /// A 64-bit IEEE 754 floating-point number that can represent values ranging from negative 1.79769313486232e308
	  /// to positive 1.79769313486232e308, and that has a minimum positive value of 4.94065645841247E-324
	  /// </summary>
	  [EnumMember]
	  Double = 14,

	  /// <summary>
	  /// A 128-bit decimal value, scaled by a variable amount (a power of ten), that ranges from 1e-28 to approximately 7.9e28
	  /// with 28 significant digits
	  /// </summary>
	  [EnumMember]
	  Decimal = 15,

	  /// <summary>
	  /// A 64-bit value which contains a time zone neutral value which is always expressed in the variable format
	  /// YYYY-MM-DD HH:MM:SS where YYYY is the four digit year, MM is the month, DD is the day, HH is the
	  /// time within a 24-hour period and MM is the minutes within the hour
	  /// </summary>
	  [EnumMember]		
	  DateTime = 16,

	  /// <summary>
	  /// A contiguous series of UTF-16-encoded characters (as unsigned 16-bit values) which are interpreted as
	  /// human-readable text
	  /// </summary>
	  [EnumMember]
	  Utf16String = 18,

	  /// <summary>
	  /// A 'hint' which implies that the data should be interpreted as an immutable string, but in fact may
	  /// target an encoding than UTF-16, for example a reduced character set, or multi-byte encoding stored
	  /// on disc in a human-readable markup data-format, rather than in the markup-hostile binary-optimized
	  /// storage layout of native memory
	  /// </summary>
	  [EnumMember]
	  String = 19,

	  /// <summary>
	  /// A 128-bit globally unique identifier
	  /// </summary>
	  [EnumMember]
	  Guid = 32,

	  /// <summary>
	  /// A 64-bit value which contains a time zone neutral interval
	  /// </summary>
	  [EnumMember]
	  TimeSpan = 36,
		
		/// <summary>
		/// A 64-bit identifier of a data shard
		/// </summary>
		[EnumMember]
		ShardIdentifier = 64,

	  /// <summary>
	  /// A 64-bit numeric string representation that has right-side (trailing digit) padding contained within a signed
	  /// Int64 numeric value range
	  /// </summary>
	  [EnumMember]
	  PaddedInteger = 65
	}
}
