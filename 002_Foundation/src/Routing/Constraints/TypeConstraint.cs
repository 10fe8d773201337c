using System;
using System.Reflection;
using Foundation.Configuration;

namespace Foundation.Routing.Constraints
{
    /// <summary>
    /// An object that ensures that a value is able to conform to a given
    /// argument type.
    /// </summary>
    public class TypeConstraint : IRouteParameterConstraint
    {
        /// <summary>
        /// Instantiate a new type constraint enforcer.
        /// </summary>
        public TypeConstraint()
        { }

        /// <summary>
        /// Instantiate a new type constraint enforcer.
        /// </summary>
        /// <param name="argType">The arg type to enforce.</param>
        public TypeConstraint(Type argType)
        {
            ArgumentType = argType;
        }

        /// <summary>
        /// Gets or sets the type that must be assignable from a given route parameter.
        /// </summary>
        public Type ArgumentType { get; set; }

        /// <summary>
        /// Enforce the constraint against the provided value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="parameter">The parameter that is being verified.</param>
        /// <param name="property">The property that provided the parameter value.</param>
        public bool EnforceConstraint(object value, IRouteParameter parameter = null, MemberInfo property = null)
        {
            return Verify(ArgumentType, value);
        }
        
        /// <summary>
        /// Test a value for conformance with an enforcing a constraint.
        /// </summary>
        /// <param name="argType">The type to test.</param>
        /// <param name="value">The value to test against the type.</param>
        public static bool Verify(Type argType, object value)
        {
            // Null fails for value types and passes for reference types.
            if (argType.IsValueType && value == null)
                return false;
            if (value == null)
                return true;
            // No conversion is attempted; the runtime type must be assignable as-is.
            return argType.IsAssignableFrom(value.GetType());
        }
        
        /// <summary>
        /// Create a copy of this instance.
        /// </summary>
        public IRouteParameterConstraint Copy()
        {
            return new TypeConstraint()
            {
                ArgumentType = this.ArgumentType
            };
        }
    }
}
