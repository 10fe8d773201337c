namespace Core.Consumer
{
    using System;


    /// <summary>
    /// A wrapper for a specified type; where it encapsulates if the value exists or not.
    /// </summary>
    /// <typeparam name="T">The type to wrap.</typeparam>
    public struct Optional<T>
    {
        #region Fields

        /// <summary>
        /// default(Optional&lt;T&gt;) leaves _hasValue false, so an unset field or property reads
        /// as Undefined, not as a value of default(T).
        /// </summary>
        private T _value;
        private bool _hasValue;

        #endregion Fields


        #region Constructors
        
        /// <summary>
        /// Constructor with an initial value.
        /// </summary>
        /// <param name="value">The value of the wrapped type.</param>
        public Optional(T value)
        {
            // Wrapping null still counts as defined. This is what separates an explicit null from
            // a field left out.
            this._hasValue = true;
            this._value = value;
        }


        /// <summary>
        /// Constructor with an initial value state.
        /// </summary>
        /// <param name="value">A value indicating if the wrapped type exists.</param>
        private Optional(bool value)
        {
            // This constructor is private so that only Undefined can create an instance with no
            // value.
            this._hasValue = value;
            this._value = default(T);
        }
        #endregion Constructors


        #region Reserved

        /// <summary>
        /// Gets an Optional wrapper without a value; indicating that it is undefined, as opposed to being null or it's default value.
        /// </summary>
        public static Optional<T> Undefined
        {
            // A fresh instance is returned each time; because the type is a struct, every
            // Undefined compares equal.
            get { return new Optional<T>(false); }
        }


        /// <summary>
        /// Gets an Optional wrapper with a default initial value.
        /// </summary>
        public static Optional<T> Default
        {
            // This is defined, holding default(T), and so differs from Undefined under ==.
            get { return new Optional<T>(default(T)); }
        }

        #endregion Reserved


        #region Properties

        /// <summary>
        /// Gets a value indicating wheter or not the wrapped type is defined.
        /// </summary>
        public bool HasValue
        {
            get { return this._hasValue; }
        }


        /// <summary>
        /// Gets the value of the wrapped type.
        /// </summary>
        public T Value
        {
            // This does not throw when undefined; it returns default(T). Check HasValue to tell a
            // missing value from a default one.
            get { return this._value; }
        }


        /// <summary>
        /// Gets the value of the wrapped type, if it exists; otherwise the default value of the wrapped <typeparamref name="T"/> is returned.
        /// </summary>
        /// <returns>The value of <typeparamref name="T"/> or its default value.</returns>
        public T GetValueOrDefault() { return _value; }


        /// <summary>
        /// Gets the value of the wrapped type, if it exists; otherwise the default value of the wrapped <typeparamref name="T"/> is returned.
        /// </summary>
        /// <param name="defaultValue">The value to return if the wrapped type ,<typeparamref name="T"/>, isn't defined.</param>
        /// <returns>The value of <typeparamref name="T"/> or its default value.</returns>
        public T GetValueOrDefault(T defaultValue) { return _hasValue ? _value : defaultValue; }

        #endregion Properties


        #region Methods

        /// <summary>
        /// Returns the wrapped type as a string, if it is defined.
        /// </summary>
        /// <returns>The string representation of the wrapped value <typeparamref name="T"/>, if it is defined.</returns>
        public override string ToString()
        {
            // An undefined wrapper and a defined null both give null here, so ToString cannot
            // distinguish them.
            return _hasValue ? _value?.ToString() : default(string);
        }


        /// <summary>
        /// Gets a hashcode that represents the wrapped value.
        /// </summary>
        /// <returns>An integer hash with the behavior as Object.GetHashCode.</returns>
        public override int GetHashCode()
        {
            // An undefined wrapper hashes to 0, and a defined null falls back to the struct's own
            // hash.
            return _hasValue ? _value?.GetHashCode() ?? base.GetHashCode() : default(int);
        }


        /// <summary>
        /// Gets a value indicating whether this instance is equal to the specified object.
        /// </summary>
        /// <param name="obj">An object to compare with this instance.</param>
        /// <returns><c>true</c> if <paramref name="obj"/> equals the type and value of this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // A null argument is equal only to a defined wrapper that holds null, never to
            // Undefined.
            if (obj == null)
            {
                return (_hasValue && _value == null);
            }
            else if (obj is T)
            {
                T Copy = (T)obj;
                // This delegates to the T overload of ==, so an undefined wrapper never equals any
                // raw value.
                return this == Copy;
            }
            else if (obj is Optional<T>)
            {
                Optional<T> Optional = (Optional<T>)obj;
                if (Optional._hasValue == _hasValue)
                {
                    // Two undefined wrappers are equal. Defined values compare through the wrapped
                    // value's Equals.
                    return _hasValue ? (_value == null ? (Optional._value == null) : _value.Equals(Optional._value)) : true;
                }
            }
            return false;
        }

        #endregion Methods


        #region Operators

        /// <summary>
        /// Converts a value to its wrapped equivalent.
        /// </summary>
        /// <param name="right">The value to wrap.</param>
        /// <returns>A wrapped value.</returns>
        public static implicit operator Optional<T>(T right)
        {
            // Assigning a raw value, including null, always produces a defined wrapper. To mark a
            // field as left out, use Undefined.
            return new Optional<T>(right);
        }


        /// <summary>
        /// Converts a wrapped value to its original value, if the wrapped value exists; otherwise the default value of <typeparamref name="T"/> is returned.
        /// </summary>
        /// <param name="right">The wrapper value to convert from.</param>
        /// <returns>The unwrapped value.</returns>
        public static explicit operator T(Optional<T> right)
        {
            // This returns default(T) for an undefined wrapper instead of throwing.
            return right.Value;
        }


        /// <summary>
        /// Compares a wrapped value to a value of the wrapped types.
        /// </summary>
        /// <param name="left">The wrapped left</param>
        /// <param name="right">The right T</param>
        /// <returns>True if <paramref name="left"/> encapsulates an equal value; otherwise false.</returns>
        public static bool operator ==(Optional<T> left, T right)
        {
            // An undefined wrapper is never equal to a raw value, even when that value is
            // default(T) or null.
            return left._hasValue ? (left._value == null ? (right == null) : left._value.Equals(right)) : false;
        }


        /// <summary>
        /// Compares a wrapped value to a value of the wrapped types.
        /// </summary>
        /// <param name="left">The wrapped left</param>
        /// <param name="right">The right T</param>
        /// <returns>True if <paramref name="left"/> encapsulates an unequal value; otherwise false.</returns>
        public static bool operator !=(Optional<T> left, T right)
        {
            // This is the exact negation of the operator above, so an undefined wrapper is unequal
            // to every raw value.
            return left._hasValue ? (left._value == null ? (right != null) : !left._value.Equals(right)) : true;
        }


        /// <summary>
        /// Compares a wrapped value to a value of the wrapped types.
        /// </summary>
        /// <param name="left">The wrapped left</param>
        /// <param name="right">The wrapped right T</param>
        /// <returns>True if both are undefined or encapsulate equal values; otherwise false.</returns>
        public static bool operator ==(Optional<T> left, Optional<T> right)
        {
            // Whether a value is defined is compared first, so Undefined and a defined null are
            // unequal.
            if (left._hasValue == right._hasValue)
            {
                // When both are undefined they are equal, whatever the stored default.
                return left._hasValue
                     ? (left._value == null ? (right._value == null) : left._value.Equals(right._value))
                     : true;
            }
            return false;
        }


        /// <summary>
        /// Compares a wrapped value to a value of the wrapped types.
        /// </summary>
        /// <param name="left">The wrapped left</param>
        /// <param name="right">The wrapped right T</param>
        /// <returns>True if only one is defined or they encapsulate unequal values; otherwise false.</returns>
        public static bool operator !=(Optional<T> left, Optional<T> right)
        {
            // This mirrors the Optional == operator above and returns its exact negation in every
            // case.
            if (left._hasValue == right._hasValue)
            {
                return left._hasValue
                     ? (left._value == null ? (right._value != null) : !left._value.Equals(right._value))
                     : false;
            }
            // When only one side is defined, the two are unequal.
            return true;
        }

        #endregion Operators
    }
}
