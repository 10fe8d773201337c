/*
 * Wraps a value of T together with a flag saying whether a value was supplied, so "undefined" is
 * kept apart from "holds null". Undefined and default(Optional<T>) have no value, while the public
 * constructor and the implicit conversion from T always mark the value present, even when it is
 * null. Two undefined instances are equal. An undefined instance is unequal to any T. Otherwise
 * the wrapped values are compared with null-aware Equals.
 */
using System;

using SYS = System;

namespace Foundation
{
    /// <summary>
    /// Provides an alternative to Nullables.
    /// </summary>
    /// <typeparam name="T">The type to be mutated.</typeparam>
    public struct Optional<T>
    {
        private T _value;
        private bool _hasValue;

        public static Optional<T> Undefined { get { return new Optional<T>(false); } }

        public Optional(T value) { _hasValue = true; _value = value; }
        private Optional(bool value) { _hasValue = value; _value = default(T); }

        public bool HasValue { get { return _hasValue; } }

        /// <summary>
        /// Returns the field without checking HasValue, so an undefined instance yields default(T)
        /// instead of throwing; the explicit cast to T behaves the same way.
        /// </summary>
        public T Value { get { return _value; } }
        public T GetValueOrDefault() { return _value; }
        public T GetValueOrDefault(T defaultValue) { return _hasValue ? _value : defaultValue; }

        public override string ToString() { return _hasValue ? _value?.ToString() : null; }

        public override int GetHashCode()
        {
            // Every undefined instance hashes to 0, which matches Equals treating any two
            // undefined instances as equal.
            if(_hasValue == false) { return 0; }
            if(_value == null) { return base.GetHashCode(); }
            return _value.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            // A null argument matches only a defined instance that holds null, not an undefined
            // one.
            if (obj == null) { return _hasValue && _value == null; }
            // A bare T goes through the Optional<T> == T operator, which is false whenever this
            // instance is undefined.
            if(obj is T) { return this == (T)obj; }
            if (obj is Optional<T>)
            {
                Optional<T> value = (Optional<T>)obj;
                if(_hasValue == value._hasValue)
                {
                    if (_hasValue == false) { return true; }
                    if (_value == null) { return value._value == null; }
                    return _value.Equals(value._value);
                }
            }
            return false;
        }

        public static implicit operator Optional<T>(T right) { return new Optional<T>(right); }
        public static explicit operator T(Optional<T> right) { return right.Value; }

        public static bool operator ==(Optional<T> left, T right)
        {
            if (left._hasValue)
            {
                if (left._value == null) { return right == null; }
                return left._value.Equals(right);
            }
            return false;
        }
        /// <summary>
        /// Kept as the exact negation of == above, so an undefined left side is unequal to every T,
        /// null included.
        /// </summary>
        public static bool operator !=(Optional<T> left, T right)
        {
            if (left._hasValue)
            {
                if (left._value == null) { return right != null;}
                return !left._value.Equals(right);
            }
            return true;
        }
        public static bool operator ==(Optional<T> left, Optional<T> right)
        {
            if (left._hasValue == right._hasValue)
            {
                if (left._hasValue == false) { return true; }
                if (left._value == null) { return right._value == null; }
                return left._value.Equals(right._value);
            }
            return false;
        }
        public static bool operator !=(Optional<T> left, Optional<T> right)
        {
            if (left._hasValue == right._hasValue)
            {
                if (left._hasValue == false) { return false; }
                if (left._value == null) { return right._value != null; }
                return !left._value.Equals(right._value);
            }
            return true;
        }
    }
}
