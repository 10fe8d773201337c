namespace Enterprise.Reflection
{
	/// <summary>
	/// Specifies an interface defining the implementation of dynamic operation
	/// capable of achieving a value through cascading conversion or operations
	/// of objects that expose strongly-typed or casted data-structures.
	/// </summary>
	public interface IDynamicOperation
	{
		/// <summary>
		/// Generically applies a binary operation to two dynamic objects and returns the 
		/// resultant binary value, if any.
		/// </summary>
		/// <param name="left">
		/// The dynamic object to be first operated on
		/// </param>
		/// <param name="operation">
		/// The binary operation to be applied to the objects
		/// </param>
		/// <param name="right">
		/// The seconda dynamic object to be evaluated with operation
		/// </param>
		object PerformOperation( object left, BinaryOperationType operation, object right );
	}
}
