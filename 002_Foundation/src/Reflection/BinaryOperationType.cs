/*
 * Binary operators for dynamic evaluation; Unknown is the zero default, and the rest follow C#
 * precedence order: multiplicative, additive, shift, relational, equality, logical and
 * conditional.
 */
namespace Foundation.Reflection {
    public enum BinaryOperationType {
        Unknown,
        Multiply,
        Divide,
        Remainder,
        Add,
        Subtract,
        LeftShift,
        RightShift,
        LessThan,
        GreaterThan,
        LessThanOrEqual,
        GreaterThanOrEqual,
        Equals,
        NotEquals,
        LogicalAnd,
        LogicalExclusiveOr,
        LogicalOr,
        ConditionalAnd,
        ConditionalOr
    }
}
