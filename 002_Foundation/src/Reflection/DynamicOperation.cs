using System;
using Foundation.Reflection.Primitives;

namespace Foundation.Reflection
{
	/// <summary>
	/// A helper class for performing dynamic operations against objects.
	/// </summary>
	public class DynamicOperation : IDynamicOperation
	{
		public static IDynamicOperation Get(Type type)
		{
			var dynamicType = DynamicType.Get(type);
			return dynamicType == null ? null : dynamicType.Operations;
		}

		/// <summary>
		/// Creates a new instance using the provided type information.
		/// </summary>
		/// <param name="typeInfo">The type to helpify.</param>
		public DynamicOperation(Type typeInfo)
		{
			this.TypeInfo = typeInfo;
		}

		/// <summary>
		/// Gets the type represented by this dynamic helper instance.
		/// </summary>
		public Type TypeInfo { get; private set; }

		/// <summary>
		/// Null operands are reported as object, so the message never dereferences a null.
		/// </summary>
		public static Exception CannotPerform(object left, BinaryOperationType operation, object right)
		{
			var leftT = left == null ? typeof(object) : left.GetType();
			var rightT = right == null ? typeof(object) : right.GetType();
			return new InvalidOperationException(string.Format("Cannot perform '{0}' between '{1}' and '{2}'.", operation, leftT.Name, rightT.Name));
		}

		/// <summary>
		/// Performs the requested operation on the provided objects.    
		/// </summary>
		/// <param name="left">The left-hand operand.</param>
		/// <param name="operation">The operation to perform.</param>
		/// <param name="right">The right-hand operand.</param>
		/// <returns>The result of the specified operation.</returns>
		public static object Perform(object left, BinaryOperationType operation, object right)
		{
			// Handle null values
			if (left == null)
			{
				if (right != null)
				{
					// Keep the operand order and ask the right-hand type's helper, so a
					// non-commutative operation such as null - 5 is not evaluated as 5 - null.
					if (operation == BinaryOperationType.NotEquals)
						return true;
					if (IsRelational(operation))
						return false;
					return DynamicOperation.Get(right.GetType()).PerformOperation(left, operation, right);
				}
				else // right is also null 
				{
					if (operation == BinaryOperationType.Equals)
						return true;
					if (IsRelational(operation))
						return false;
					if (IsConditional(operation))
						throw new InvalidOperationException("Cannot perform the requested operation between null values.");
					return null;
				}
			}
			else if (right == null && operation == BinaryOperationType.NotEquals)
			{
				// One null and one non-null value are never equal, so NotEquals is decided here
				// without asking the type helper.
				return true;
			}
			else if (right == null && IsRelational(operation))
			{
				// Equals also lands here because it is relational, so x == null is false; ordering
				// comparisons against null are false as well.
				return false;
			}

			var helper = DynamicOperation.Get(left.GetType());
			// Primitive types get their own IDynamicOperation from DynamicType; other types fall
			// back to DynamicOperation, whose PerformOperation always throws.
			return helper.PerformOperation(left, operation, right);
		}

		public static bool IsRelational(BinaryOperationType operation)
		{
			switch (operation)
			{
				case BinaryOperationType.Equals:
				case BinaryOperationType.NotEquals:
				case BinaryOperationType.LessThan:
				case BinaryOperationType.GreaterThan:
				case BinaryOperationType.LessThanOrEqual:
				case BinaryOperationType.GreaterThanOrEqual:
					return true;
			}
			return false;
		}

		public static bool IsConditional(BinaryOperationType operation)
		{
			switch (operation)
			{
				case BinaryOperationType.ConditionalAnd:
				case BinaryOperationType.ConditionalOr:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Higher binds tighter, following the C# order: 2 * 3 + 1 groups as (2 * 3) + 1 because
		/// Multiply (10) outranks Add (9). Unknown operations throw.
		/// </summary>
		public static int GetPrecedence(BinaryOperationType operation)
		{
			switch (operation)
			{
				case BinaryOperationType.Multiply:
				case BinaryOperationType.Divide:
				case BinaryOperationType.Remainder:
					return 10;
				case BinaryOperationType.Add:
				case BinaryOperationType.Subtract:
					return 9;
				case BinaryOperationType.LeftShift:
				case BinaryOperationType.RightShift:
					return 8;
				case BinaryOperationType.LessThan:
				case BinaryOperationType.GreaterThan:
				case BinaryOperationType.LessThanOrEqual:
				case BinaryOperationType.GreaterThanOrEqual:
					return 7;
				case BinaryOperationType.Equals:
				case BinaryOperationType.NotEquals:
					return 6;
				case BinaryOperationType.LogicalAnd:
					return 5;
				case BinaryOperationType.LogicalExclusiveOr:
					return 4;
				case BinaryOperationType.LogicalOr:
					return 3;
				case BinaryOperationType.ConditionalAnd:
					return 2;
				case BinaryOperationType.ConditionalOr:
					return 1;
				default:
					throw new InvalidOperationException(string.Format("Unknown operation requested: {0}", operation));
			}
		}

		public object PerformOperation(object left, BinaryOperationType operation, object right)
		{
			// The generic fallback supports no operations; only primitive handlers implement any.
			throw CannotPerform(left, operation, right);
		}
	}
}
