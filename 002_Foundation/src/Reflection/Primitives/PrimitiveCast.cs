/*
 * Supplies the shared cast machinery for the primitive types. Subclasses name their type through
 * TypeInfo and implement parsing and operations. The base resolves the conversions a subclass does
 * not handle itself through delegates built by DynamicCast. Each instance keeps two caches, one
 * keyed by target type for explicit casts and one keyed by source type for implicit casts, each
 * guarded by a lock on its dictionary. The throwing ExplicitCast and ImplicitCast wrap the Try
 * forms.
 */
#region

using System;
using System.Collections.Generic;

#endregion

namespace Foundation.Reflection.Primitives
{
    /// <summary>
    ///   A helper to make building primitives easier.
    /// </summary>
    public abstract class PrimitiveCast : IDynamicCast,
                                          IDynamicOperation
    {
        /// <summary>
        /// These caches belong to each instance. A null delegate is stored too, so a type with no
        /// generated conversion is remembered and later lookups return false without generating
        /// again.
        /// </summary>
        private Dictionary<Type, CastObjectDelegate> _explicitCache =
            new Dictionary<Type, CastObjectDelegate>();

        private Dictionary<Type, CastObjectDelegate> _implicitCache =
            new Dictionary<Type, CastObjectDelegate>();

        public abstract Type TypeInfo { get; }
        public abstract Boolean IsParsable { get; }

        #region IDynamicCast Members

        /// <summary>
        /// True for every subclass, as the property is not virtual.
        /// </summary>
        public Boolean IsPrimitive
        {
            get
            {
                return true;
            }
        }


        public Object ExplicitCast(Object value,
                                   Type resultType)
        {
            if (!TryExplicitCast(value,
                                 resultType,
                                 out Object outValue))
            {
                // The Try method's failure is turned into an InvalidCastException with no message,
                // and its out value is discarded.
                throw new InvalidCastException();
            }

            return outValue;
        }


        public virtual Boolean TryExplicitCast(Object value,
                                               Type resultType,
                                               out Object result)
        {
            CastObjectDelegate method;

            // The lookup inside the lock stops two threads from both generating and
            // adding, because a duplicate Add would throw ArgumentException.
            lock (_explicitCache)
            {
                if (!_explicitCache.TryGetValue(resultType,
                                                out method))
                {
                    // Generation runs while the lock is held, so other explicit casts on the same
                    // instance wait for it. The delegate itself is invoked only after the lock is
                    // released. A null resultType makes TryGetValue throw ArgumentNullException.
                    method = DynamicCast.GenerateExplicitCastMethod(
                        resultType,
                        TypeInfo);

                    _explicitCache.Add(resultType,
                                       method);
                }
            }

            if (method is null)
            {
                result = null;
                return false;
            }

            // Exceptions from the delegate are not caught here and reach the caller of the Try
            // method.
            result = method(value);
            return true;
        }


        public Object ImplicitCast(Object value)
        {
            if (!TryImplicitCast(value,
                                 out Object outValue))
            {
                throw new InvalidCastException();
            }

            return outValue;
        }


        public virtual Boolean TryImplicitCast(Object value,
                                               out Object result)
        {
            // Value must be non-null, because GetType on null throws NullReferenceException before
            // any cache lookup.
            Type valueType = value.GetType();

            CastObjectDelegate method;

            lock (_implicitCache)
            {
                if (!_implicitCache.TryGetValue(valueType,
                                                out method))
                {
                    // The argument order is the reverse of the explicit case: TypeInfo comes
                    // first, then the source type.
                    method = DynamicCast.GenerateImplicitCastMethod(
                        TypeInfo,
                        valueType);

                    _implicitCache.Add(valueType,
                                       method);
                }
            }

            if (method is null)
            {
                result = null;
                return false;
            }

            result = method(value);
            return true;
        }

        #endregion

        #region IDynamicOperation Members

        public abstract Object Parse(String value);
        public abstract Object Parse(String value,
                                     String format);
        public abstract Object Parse(String value,
                                     IFormatProvider provider);
        public abstract Object Parse(String value,
                                     String format,
                                     IFormatProvider provider);
        public abstract Boolean TryParse(String value,
                                         out Object result);
        public abstract Boolean TryParse(String value,
                                         String format,
                                         out Object result);
        public abstract Boolean TryParse(String value,
                                         IFormatProvider provider,
                                         out Object result);
        public abstract Boolean TryParse(String value,
                                         String format,
                                         IFormatProvider provider,
                                         out Object result);

        public abstract Object PerformOperation(Object left,
                                                BinaryOperationType operation,
                                                Object right);

        #endregion
    }
}
