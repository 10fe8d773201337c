using System;
using System.Runtime.Serialization;

using Enterprise.Serialization;

namespace Enterprise
{
    /// <summary>
    /// Provides the ability to wrap an enumeration/value exposing both the
    /// underlying value as well as the name, independent of one another.
    /// </summary>
    /// <typeparam name="T">The enumeration type.</typeparam>
    [PrimaryKey(DataValue.ParsableString)]
    [DataContract(Namespace = "urn:enterprise")]
    public class Enum<T> : IFormattable, IParsableString where T : struct
    {
        /// <summary>
        /// The value being wrapped by the instance.
        /// </summary>
        private T? _value;

        /// <summary>
        /// Simple string to indicate a failed parse of the name passed to Name.
        /// Useful for vendors who may transmit enumeration names which are not
        /// fully recognized
        /// </summary>
        private string _failedName;

        /// <summary>
        /// Provides explicit constructor which instantiates the instance with no
        /// underlying value.
        /// </summary>
        public Enum() { }

        /// <summary>
        /// Provides explicit constructor which instantiates the instance with an
        /// underlying value.
        /// </summary>
        /// <param name="value">The value being wrapped.</param>
        public Enum(T value) : this()
        {
            // Either _value is set, or the wrapper has no value and may keep only the unrecognized
            // name in _failedName.
            _value = value;
        }

        /// <summary>
        /// Provides the ability to cast from the underlying type to Enum without
        /// an explicit cast.
        /// </summary>
        /// <param name="value">The value to initialize the enumeration as</param>
        public Enum(bool value) : this()
        {
            // Enum.ToObject accepts numbers outside the defined members, so the wrapped value may
            // have no named member. In that case Name returns the number as text.
            _value = (T)Enum.ToObject(typeof(T), value);
        }

        /// <summary>
        /// Provides the ability to cast from the underlying type to Enum without
        /// an explicit cast.
        /// </summary>
        /// <param name="value">The value to initialize the enumeration as</param>
        public Enum(char value) : this()
        {
            _value = (T)Enum.ToObject(typeof(T), value);
        }

        /// <summary>
        /// Provides the ability to cast from the underlying type to Enum without
        /// an explicit cast.
        /// </summary>
        /// <param name="value">The value to initialize the enumeration as</param>
        public Enum(sbyte value) : this()
        {
            _value = (T)Enum.ToObject(typeof(T), value);
        }

        /// <summary>
        /// Provides the ability to cast from the underlying type to Enum without
        /// an explicit cast.
        /// </summary>
        /// <param name="value">The value to initialize the enumeration as</param>
        public Enum(byte value) : this()
        {
            _value = (T)Enum.ToObject(typeof(T), value);
        }

        /// <summary>
        /// Provides the ability to cast from the underlying type to Enum without
        /// an explicit cast.
        /// </summary>
        /// <param name="value">The value to initialize the enumeration as</param>
        public Enum(ushort value) : this()
        {
            _value = (T)Enum.ToObject(typeof(T), value);
        }

        /// <summary>
        /// Provides the ability to cast from the underlying type to Enum without
        /// an explicit cast.
        /// </summary>
        /// <param name="value">The value to initialize the enumeration as</param>
        public Enum(short value) : this()
        {
            _value = (T)Enum.ToObject(typeof(T), value);
        }

        /// <summary>
        /// Provides the ability to cast from the underlying type to Enum without
        /// an explicit cast.
        /// </summary>
        /// <param name="value">The value to initialize the enumeration as</param>
        public Enum(uint value) : this()
        {
            _value = (T)Enum.ToObject(typeof(T), value);
        }

        /// <summary>
        /// Provides the ability to cast from the underlying type to Enum without
        /// an explicit cast.
        /// </summary>
        /// <param name="value">The value to initialize the enumeration as</param>
        public Enum(int value) : this()
        {
            _value = (T)Enum.ToObject(typeof(T), value);
        }

        /// <summary>
        /// Provides the ability to cast from the underlying type to Enum without
        /// an explicit cast.
        /// </summary>
        /// <param name="value">The value to initialize the enumeration as</param>
        public Enum(ulong value) : this()
        {
            _value = (T)Enum.ToObject(typeof(T), value);
        }

        /// <summary>
        /// Provides the ability to cast from the underlying type to Enum without
        /// an explicit cast.
        /// </summary>
        /// <param name="value">The value to initialize the enumeration as</param>
        public Enum(long value) : this()
        {
            _value = (T)Enum.ToObject(typeof(T), value);
        }

        /// <summary>
        /// Allows read/write access to the underlying value.
        /// </summary>
        public T Value
        {
            get
            {
                if (_value.HasValue)
                {
                    return _value.Value;
                }

                throw new InvalidOperationException("The requested enumeration does not have a value set.");
            }

            set
            {
                _value = value;
            }
        }

        /// <summary>
        /// Provides the ability to extract the value of the current enumeration
        /// of the default enumeration value provided if not defined.
        /// </summary>
        /// <returns>The enumeration value represented by the Enum instance.</returns>
        public T GetValueOrDefault()
        {
            return _value.GetValueOrDefault();
        }

        /// <summary>
        /// Provides the ability to extract the value of the current enumeration
        /// of the default enumeration value provided if not defined.
        /// </summary>
        /// <param name="defaultValue">The enumeration value to return if the Enum does not have a value.</param>
        /// <returns>The current enumeration or the default enumeration value.</returns>
        public T GetValueOrDefault(T defaultValue)
        {
            return _value.GetValueOrDefault(defaultValue);
        }

        /// <summary>
        /// Provides access to the integer representation of the current enumeration.
        /// </summary>
        [DataMember(Order = 0), DataAttribute("id", DataSetType.All)]
        public int? Id
        {
            get
            {
                // Values of a 64-bit or unsigned underlying type that do not fit in an int give
                // null here; Name still carries them.
                if (!_value.HasValue)
                {
                    return null;
                }

                try
                {
                    return Convert.ToInt32(_value.Value);
                }
                catch (OverflowException)
                {
                    return null;
                }
            }
            private set
            {
                if (!_value.HasValue && value.HasValue)
                {
                    _value = (T)Enum.ToObject(typeof(T), value.Value);
                }
            }
        }

        /// <summary>
        /// Provides read/write access to the name enumeration.
        /// </summary>
        [DataMember(Order = 1), DataText("name", DataSetType.All)]
        public string Name
        {
            get
            {
                return _value.HasValue ? _value.Value.ToString() : _failedName;
            }
            private set
            {
                if (!_value.HasValue)
                {
                    T newValue;
                    // This parse is case-sensitive, unlike TryParse below, so "active" does not
                    // match a member named Active here and is kept as the failed name.
                    if (Enum.TryParse<T>(value, out newValue))
                    {
                        _value = newValue;
                    }
                    else
                    {
                        _failedName = value;
                    }
                }
            }
        }

        /// <summary>
        /// Provides a string value of the represented enumeration.
        /// </summary>
        /// <returns>A string representation of the enumeration.</returns>
        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Provides formatting of the enumeration value using one of the standard
        /// type formats such as "G", "D", "X".
        /// </summary>
        /// <param name="format">The name of the format to use.</param>
        /// <returns>The formatted string</returns>
        public string ToString(string format)
        {
            // The check for a set value must come before the other branches, because ToHexString
            // and the final branch read _value.Value.
            if (string.IsNullOrEmpty(format) || !_value.HasValue || string.Equals(format, "G", StringComparison.OrdinalIgnoreCase))
            {
                return this.ToString();
            }
            else if (string.Equals(format, "lower", StringComparison.OrdinalIgnoreCase))
            {
                return this.ToString().ToLower();
            }
            else if (string.Equals(format, "D", StringComparison.OrdinalIgnoreCase))
            {
                // Formats the full underlying value, so large 64-bit or unsigned values are kept.
                return Enum.Format(typeof(T), _value.Value, "D");
            }
            else if (string.Equals(format, "X", StringComparison.OrdinalIgnoreCase))
            {
                return this.ToHexString();
            }
            else
            {
                var formattable = _value.Value as IFormattable;
                return formattable != null ?
                    formattable.ToString(format, null) : this.ToString();
            }
        }

        /// <summary>
        /// Provides formatting of the enumeration value using one of the standard
        /// type formats such as "G", "D", "X"
        /// </summary>
        /// <param name="format">The name of the format to use.</param>
        /// <param name="formatProvider">An object supporting the IFormatProvider interface.</param>
        /// <returns>The formatted string</returns>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            return this.ToString(format);
        }

        /// <summary>
        /// Pads to the width of the underlying type and shows signed values as two's complement.
        /// Example: an Int16 value of -1 gives "FFFF", and Int32 5 gives "00000005".
        /// </summary>
        private string ToHexString()
        {
            switch (OpenIdentifier.GetIdentifierCode(_value.Value))
            {
                case IdentifierType.Boolean:
                    return Convert.ToByte(Convert.ToBoolean(_value.Value)).ToString("X2");
                case IdentifierType.Char:
                    return ((Int32)Convert.ToChar(_value.Value)).ToString("X4");
                case IdentifierType.SByte:
                    return ((byte)Convert.ToSByte(_value.Value)).ToString("X2");
                case IdentifierType.Byte:
                    return Convert.ToByte(_value.Value).ToString("X2");
                case IdentifierType.Int16:
                    return ((UInt16)Convert.ToInt16(_value.Value)).ToString("X4");
                case IdentifierType.UInt16:
                    return Convert.ToUInt16(_value.Value).ToString("X4");
                case IdentifierType.Int32:
                    return ((UInt32)Convert.ToInt32(_value.Value)).ToString("X8");
                case IdentifierType.UInt32:
                    return Convert.ToUInt32(_value.Value).ToString("X8");
                case IdentifierType.Int64:
                    return ((UInt64)Convert.ToInt64(_value.Value)).ToString("X16");
                case IdentifierType.UInt64:
                    return Convert.ToUInt64(_value.Value).ToString("X16");
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Ignores format and always returns the name, which Parse can read back.
        /// </summary>
        public string ToParsableString(string format)
        {
            return this.ToString();
        }

        /// <summary>
        /// Never returns null. Input it cannot recognize gives an instance with no value that keeps
        /// the text as Name, so Value will throw on it.
        /// </summary>
        public static Enum<T> Parse(string value)
        {
            Enum<T> result = null;
            if (!Enum<T>.TryParse(value, out result))
            {
                result = new Enum<T>()
                {
                    _failedName = value
                };
            }

            return result;
        }

        public static bool TryParse(string value, out Enum<T> result)
        {
            T parsed;
            // Ignores case, and also accepts numeric strings such as "3" even where 3 is not a
            // defined member.
            if (Enum.TryParse<T>(value, true, out parsed))
            {
                result = new Enum<T>(parsed);
                return true;
            }

            result = null;
            return false;
        }

        /// <summary>
        /// Provides a hash code based upon the value of the instance or the inherited GetHashCode method
        /// if no value is set.
        /// </summary>
        /// <returns>The hash code of the instance.</returns>
        public override int GetHashCode()
        {
            // The hash of a wrapped value equals the hash of the bare T, which matches Equals
            // against T. Instances without a value fall back to the reference hash, even though
            // Equals treats any two of them as equal.
            return _value.HasValue ? _value.Value.GetHashCode() : base.GetHashCode();
        }

        /// <summary>
        /// Provides comparison against either the underlying value or the wrapped value.
        /// 
        /// A value which is equal to either value or its boxed variant will result
        /// in a true evaluation. 
        /// 
        /// </summary>
        /// <param name="obj">The instance to compare.</param>
        /// <returns>True if equals otherwise false.</returns>
        public override bool Equals(object obj)
        {
            // A bare T compares by value, and a wrapper without a value never equals one.
            if (obj is T)
            {
                if (!_value.HasValue)
                {
                    return false;
                }
                else
                {
                    return _value.Value.Equals(obj);
                }
            }
            else if (obj is Enum<T>)
            {
                var current = this;
                var other = (Enum<T>)obj;

                if (current._value.HasValue)
                {
                    if (other._value.HasValue)
                    {
                        return current._value.Value.Equals(other._value.Value);
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // Two wrappers without a value compare equal even if their failed names
                    // differ.
                    return !other._value.HasValue;
                }
            }
            else
            {
                // For other objects, a wrapper without a value equals only null. With a value it
                // is compared with primitive numbers, bool or char by converting itself to the
                // type of obj.
                if (!_value.HasValue)
                {
                    return obj == null;
                }
                else if (!(obj is ValueType))
                {
                    return false;
                }

                // Convert can throw OverflowException here when the wrapped value does not fit the
                // type of obj, for example a negative value compared with a uint.
                switch (OpenIdentifier.GetIdentifierCode(obj))
                {
                    case IdentifierType.Boolean:
                        return Convert.ToBoolean(_value.Value) == (bool)obj;
                    case IdentifierType.Char:
                        return Convert.ToChar(_value.Value) == (char)obj;
                    case IdentifierType.SByte:
                        return Convert.ToSByte(_value.Value) == (sbyte)obj;
                    case IdentifierType.Byte:
                        return Convert.ToByte(_value.Value) == (byte)obj;
                    case IdentifierType.Int16:
                        return Convert.ToInt16(_value.Value) == (short)obj;
                    case IdentifierType.UInt16:
                        return Convert.ToUInt16(_value.Value) == (ushort)obj;
                    case IdentifierType.Int32:
                        return Convert.ToInt32(_value.Value) == (int)obj;
                    case IdentifierType.UInt32:
                        return Convert.ToUInt32(_value.Value) == (uint)obj;
                    case IdentifierType.Int64:
                        return Convert.ToInt64(_value.Value) == (long)obj;
                    case IdentifierType.UInt64:
                        return Convert.ToUInt64(_value.Value) == (ulong)obj;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Provides the ability to implicitly cast from the underlying enumeration to Enum.
        /// </summary>
        /// <typeparam name="T">The enumeration type.</typeparam>
        /// <param name="right">The value to be converted.</param>
        /// <returns>The wrapped enumeration value.</returns>
        public static implicit operator Enum<T>(T right)
        {
            return new Enum<T>(right);
        }

        /// <summary>
        /// Provides the ability to implicitly cast from Enum to the underlying
        /// enumeration type.
        /// </summary>
        /// <typeparam name="T">The enumeration type.</typeparam>
        /// <param name="right">The value to be converted.</param>
        /// <returns>The underlying enumeration value.</returns>
        public static implicit operator T(Enum<T> right)
        {
            // Throws InvalidOperationException when no value is set, and NullReferenceException
            // when right is null.
            return right.Value;
        }

        /// <summary>
        /// Provides the ability to implicitly cast the Enum to an enumeration, including
        /// the null case.
        /// </summary>
        /// <typeparam name="T">The enumeration type.</typeparam>
        /// <param name="right">The value to be converted.</param>
        /// <returns>The underlying enumeration value.</returns>
        public static implicit operator T?(Enum<T> right)
        {
            // The only conversion that allows both a null wrapper and a wrapper without a value,
            // and it returns null for either.
            return right != null && right._value.HasValue ? (T?)right.Value : null;
        }

        public static implicit operator Enum<T>(bool right)
        {
            return new Enum<T>(right);
        }

        public static implicit operator Enum<T>(char right)
        {
            return new Enum<T>(right);
        }

        public static implicit operator Enum<T>(sbyte right)
        {
            return new Enum<T>(right);
        }

        public static implicit operator Enum<T>(byte right)
        {
            return new Enum<T>(right);
        }

        public static implicit operator Enum<T>(short right)
        {
            return new Enum<T>(right);
        }

        public static implicit operator Enum<T>(ushort right)
        {
            return new Enum<T>(right);
        }

        public static implicit operator Enum<T>(int right)
        {
            return new Enum<T>(right);
        }

        public static implicit operator Enum<T>(uint right)
        {
            return new Enum<T>(right);
        }

        public static implicit operator Enum<T>(long right)
        {
            return new Enum<T>(right);
        }

        public static implicit operator Enum<T>(ulong right)
        {
            return new Enum<T>(right);
        }

        /// <summary>
        /// Explicit conversions to primitive types go through Value, so they throw when no value is
        /// set, and Convert throws on overflow.
        /// </summary>
        public static explicit operator bool(Enum<T> right)
        {
            return Convert.ToBoolean(right.Value);
        }

        public static explicit operator char(Enum<T> right)
        {
            return Convert.ToChar(right.Value);
        }

        public static explicit operator sbyte(Enum<T> right)
        {
           return Convert.ToSByte(right.Value);
        }

        public static explicit operator byte(Enum<T> right)
        {
            return Convert.ToByte(right.Value);
        }

        public static explicit operator short(Enum<T> right)
        {
            return Convert.ToInt16(right.Value);
        }

        public static explicit operator ushort(Enum<T> right)
        {
            return Convert.ToUInt16(right.Value);
        }

        public static explicit operator int(Enum<T> right)
        {
            return Convert.ToInt32(right.Value);
        }

        public static explicit operator uint(Enum<T> right)
        {
            return Convert.ToUInt32(right.Value);
        }

        public static explicit operator long(Enum<T> right)
        {
            return Convert.ToInt64(right.Value);
        }

        public static explicit operator ulong(Enum<T> right)
        {
            return Convert.ToUInt64(right.Value);
        }

        public static bool operator ==(Enum<T> left, T right)
        {
            // A null wrapper is never equal to any value. Because the overloads take a T or
            // primitive rather than another Enum<T>, this null check resolves to reference
            // comparison.
            return left == null ? false : left.Equals(right);
        }

        public static bool operator ==(Enum<T> left, byte right)
        {
            return left == null ? false : left.Equals(right);
        }

        public static bool operator ==(Enum<T> left, short right)
        {
            return left == null ? false : left.Equals(right);
        }


        public static bool operator ==(Enum<T> left, int right)
        {
            return left == null ? false : left.Equals(right);
        }

        public static bool operator ==(Enum<T> left, long right)
        {
            return left == null ? false : left.Equals(right);
        }


        public static bool operator ==(Enum<T> left, ushort right)
        {
            return left == null ? false : left.Equals(right);
        }

        public static bool operator ==(Enum<T> left, uint right)
        {
            return left == null ? false : left.Equals(right);
        }

        public static bool operator ==(Enum<T> left, ulong right)
        {
            return left == null ? false : left.Equals(right);
        }

        public static bool operator ==(Enum<T> left, sbyte right)
        {
            return left == null ? false : left.Equals(right);
        }

        public static bool operator ==(Enum<T> left, char right)
        {
            return left == null ? false : left.Equals(right);
        }

        public static bool operator ==(Enum<T> left, bool right)
        {
            return left == null ? false : left.Equals(right);
        }

        public static bool operator !=(Enum<T> left, T right)
        {
            return left == null ? true : !left.Equals(right);
        }

        public static bool operator !=(Enum<T> left, byte right)
        {
            return left == null ? true : !left.Equals(right);
        }

        public static bool operator !=(Enum<T> left, short right)
        {
            return left == null ? true : !left.Equals(right);
        }


        public static bool operator !=(Enum<T> left, int right)
        {
            return left == null ? true : !left.Equals(right);
        }

        public static bool operator !=(Enum<T> left, long right)
        {
            return left == null ? true : !left.Equals(right);
        }


        public static bool operator !=(Enum<T> left, ushort right)
        {
            return left == null ? true : !left.Equals(right);
        }

        public static bool operator !=(Enum<T> left, uint right)
        {
            return left == null ? true : !left.Equals(right);
        }

        public static bool operator !=(Enum<T> left, ulong right)
        {
            return left == null ? true : !left.Equals(right);
        }

        public static bool operator !=(Enum<T> left, sbyte right)
        {
            return left == null ? true : !left.Equals(right);
        }

        public static bool operator !=(Enum<T> left, char right)
        {
            return left == null ? true : !left.Equals(right);
        }

        public static bool operator !=(Enum<T> left, bool right)
        {
            return left == null ? true : !left.Equals(right);
        }
    }
}
