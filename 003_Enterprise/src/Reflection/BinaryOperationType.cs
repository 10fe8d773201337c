/*
 * Data-contract enum listing binary operators: arithmetic, shifts, comparisons, and logical and
 * conditional forms. IDynamicOperation.PerformOperation takes one of these to choose the operation
 * it applies.
 */
using System.Runtime.Serialization;

namespace Enterprise.Reflection
{
	[DataContract(Name = "BinaryOperationType", Namespace = "urn:enterprise:reflection")]
	public enum BinaryOperationType
	{
		/// <summary>
		/// Because Unknown is zero, an unset or defaulted value reads as Unknown.
		/// </summary>
		[EnumMember]
		Unknown = 0,

		[EnumMember]
		Multiply = 1,

		[EnumMember]
		Divide = 2,

		[EnumMember]
		Remainder = 3,

		[EnumMember]
		Add = 4,

		[EnumMember]
		Subtract = 5,

		[EnumMember]
		LeftShift = 6,
		
		[EnumMember]
		RightShift = 7,
		
		[EnumMember]
		LessThan = 8,
		
		[EnumMember]
		GreaterThan = 9,
		
		[EnumMember]
		LessThanOrEqual = 10,
		
		[EnumMember]
		GreaterThanOrEqual = 11,
		
		[EnumMember]
		Equals = 12,
		
		[EnumMember]
		NotEquals = 13,
		
		[EnumMember]
		LogicalAnd = 14,
		
		[EnumMember]
		LogicalExclusiveOr = 15,
		
		[EnumMember]
		LogicalOr = 16,
		
		[EnumMember]
		ConditionalAnd = 17,
		
		[EnumMember]
		ConditionalOr = 18
	}
}
