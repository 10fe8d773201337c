using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Enterprise.Reflection {
	/// <summary>
	/// Performs simple arithmetic operations on simple types and
	/// streamlines some of the primitive C# logic.
	/// </summary>
	public class DynamicOperation : IDynamicOperation {
		/// <summary>
		/// Gets an instance of the dynamic operation generator
		/// for the requested type.
		/// </summary>
		/// <param name="type">Type to get the dynamic cast generator for.</param>
		/// <returns>A dynamic operations generator.</returns>
		public static IDynamicOperation Get( Type type ) {
			return DynamicType.Get( type )
				.Operations;
		}

		/// <summary>
		/// Creates a new instance of the DynamicOperation class.
		/// </summary>
		/// <param name="typeInfo">Base type of instances that will be generated with this type.</param>
		public DynamicOperation( Type typeInfo ) {
			this.TypeInfo = typeInfo;
		}

		/// <summary>
		/// The type that this dynamic operation was based off.
		/// </summary>
		public Type TypeInfo { get; private set; }

		internal static Exception CannotPerform( object left, BinaryOperationType operation, object right ) {
			Type l = left != null ? left.GetType() : typeof( object );
			Type r = right != null ? right.GetType() : typeof( object );
			return new InvalidOperationException(
				string.Format( "Cannot perform '{0}' between '{1}' and '{2}'.",
				operation, l.Name, r.Name ) );
		}

		/// <summary>
		/// Performs a specific operation on two objects.
		/// </summary>
		/// <remarks>
		/// Between two null values, equality is true, other relational
		/// operations are false, conditional operations throw, and
		/// all remaining operations return null.
		/// </remarks>
		/// <param name="left">Left element used to evaluate.</param>
		/// <param name="operation">Operation to be performed.</param>
		/// <param name="right">Right element used to evaluate.</param>
		/// <returns>The resulting value of the operation.</returns>
		public static object Perform( object left, BinaryOperationType operation, object right ) {
			// When only the left side is null the operation runs on the non-null value's type,
			// keeping the original operand order.
			if ( left == null ) {
				if ( right != null ) {
					if ( operation == BinaryOperationType.NotEquals ) return true;
					if ( IsRelational( operation ) ) return false;
					return Get( right.GetType() ).PerformOperation( left, operation, right );
				} else {
					if ( operation == BinaryOperationType.Equals )
						return true;
					if ( IsRelational( operation ) )
						return false;
					if ( IsConditional( operation ) )
						throw new InvalidOperationException( "Cannot perform the requested operation between null values." );
					return null;
				}
			} else if ( right == null ) {
				// Only the right side can be null at this point; NotEquals is true and other
				// relational operations false, except Equals, which falls through to the type's
				// own handler.
				if ( operation == BinaryOperationType.NotEquals ) return true;
				if ( IsRelational( operation ) ) return false;
			}
			// Dispatch always uses the left operand's runtime type, so mixed operand types depend
			// on that type's handler.
			return Get( left.GetType() ).PerformOperation( left, operation, right );
		}

		/// <summary>
		/// Indicates if the operation is a relational
		/// operation type.
		/// </summary>
		public static bool IsRelational( BinaryOperationType operation ) {
			switch ( operation ) {
				case BinaryOperationType.LessThan:
				case BinaryOperationType.GreaterThan:
				case BinaryOperationType.LessThanOrEqual:
				case BinaryOperationType.GreaterThanOrEqual:
				case BinaryOperationType.NotEquals:
				case BinaryOperationType.Equals:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Indicates if the operation is a conditional
		/// operation type.
		/// </summary>
		public static bool IsConditional( BinaryOperationType operation ) {
			switch ( operation ) {
				case BinaryOperationType.ConditionalAnd:
				case BinaryOperationType.ConditionalOr:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the operation precendence, starting at 10 for
		/// the highest precedence (* / %), and ending with 1 (||).
		/// </summary>
		public static int GetPrecedence( BinaryOperationType operation ) {
			// Higher numbers bind tighter; for example a + b * c gets 9 and 10, so the multiply is
			// evaluated first.
			switch ( operation ) {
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
					throw new InvalidOperationException(
						string.Format(
							"Unknown operation requested: {0}",
							operation ) );
			}
		}

		/// <summary>
		/// Performs a specific operation on two objects. This assumes
		/// that the proper DynamicOperation was acquired for the [left]
		/// object. If a more specific type is available, try to use it.
		/// </summary>
		/// <param name="left">Left element used to evaluate.</param>
		/// <param name="operation">Operation to be performed.</param>
		/// <param name="right">Right element used to evaluate.</param>
		/// <returns>The resulting value of the operation.</returns>
		public object PerformOperation( object left, BinaryOperationType operation, object right ) {
			// This base implementation supports no operation and always throws.
			throw CannotPerform( left, operation, right );
		}
	}
}
