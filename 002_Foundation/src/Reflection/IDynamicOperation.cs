/*
 * Applies a BinaryOperationType to two untyped operands and returns an object.
 */
namespace Foundation.Reflection {
    public interface IDynamicOperation
    {
        object PerformOperation(object left,BinaryOperationType operation,object right);
    }
}
