/*
 * Wraps one value from a fixed set of primitive and system types as an identifier, and keeps a
 * type code that GetIdentifierCode derives from the value's runtime type. The binary form is the
 * code byte followed by the value's bytes; ToByteArray writes it and DeserializeInternal reads it
 * back. For integers, booleans, times and spans, trailing zero bytes are trimmed on write and
 * padded back on read. StringValue and Parse(string) carry that binary form as URL-safe base64.
 * LiteralStringValue holds readable text, which the Value getter parses on first read using Code.
 * Equality and hashing use the wrapped value, and ordering converts the other side to this
 * instance's type through Get<T>.
 */
using Foundation.Encoding;
using Foundation.Reflection;
using Foundation.Reflection.Primitives;
using Foundation.Serialization;
using System;
using System.Net;
using System.Security.Principal;
using System.Text;

namespace Foundation
{
    /// <summary>
    /// This class provides the ability to generically provide a unique identifier as a primitive value.
    /// </summary>
    [DataObject]
    public sealed class OpenIdentifier : 
        IParsableString,
        IComparable<OpenIdentifier>,
        IEquatable<OpenIdentifier>
    {
        #region Static OpenCast
        /// <summary>
        /// Types with no TypeCode of their own that are still accepted as identifiers.
        /// GetIdentifierCode matches them by index, so each entry's position fixes its code: index
        /// 0 gives Guid and index 7 gives DistributedIdentifier.
        /// </summary>
        private static System.Type[] _allowed = new System.Type[] { typeof(Guid), typeof(DateTimeOffset), typeof(byte[]), typeof(TimeSpan), typeof(SecurityIdentifier), typeof(PaddedInteger), typeof(IPAddress), typeof(DistributedIdentifier) };
        #endregion

        /// <summary>
        /// The in-memory value of the identifier.
        /// </summary>
        private object _value;

        /// <summary>
        /// Deferred parsing from a literal string value.
        /// </summary>
        private string _parseFrom;

        /// <summary>
        /// Create an empty instance of the class.
        /// </summary>
        public OpenIdentifier()
        {
            // An empty instance has code Unknown and a null Value. FromByteArray and Parse fill it
            // in, and serialization fills it through StringValue or through Code plus
            // LiteralStringValue.
            Code = IdentifierType.Unknown;
        }

        /// <summary>
        /// Construct an instance from a valid primitive value.
        /// </summary>
        public OpenIdentifier(object value)
        {
            // Goes through the Value setter, so the code comes from the value's runtime type. For
            // example, new OpenIdentifier(3.5f) gets code Single, while a null or an unsupported
            // object such as new object() throws ArgumentException here.
            Value = value;
        }

        /// <summary>
        /// Hashes the wrapped value so that instances Equals treats as equal fall in the same
        /// bucket. Reading Value may first run the deferred parse of a literal.
        /// </summary>
        public override int GetHashCode()
        {
            var value = Value;
            if(value == null)
            {
                // With no value, the reference hash is used; this fits Equals, which matches an
                // empty instance only to null.
                return base.GetHashCode();
            }
            else if (value is byte[] bytes)
            {
                // Arrays hash by content, in step with the byte by byte comparison in Equals.
                unchecked
                {
                    // Worked example: bytes {1, 2} give 17*31+1 = 528, then 528*31+2 = 16370.
                    // Overflow wraps silently inside the unchecked block.
                    int hash = 17;
                    foreach (var b in bytes)
                        hash = hash * 31 + b;
                    return hash;
                }
            }
            else
            {
                // Other values use their own hash, so an Int32 5 hashes exactly as the boxed int
                // does.
                return value.GetHashCode();
            }
        }

        /// <summary>
        /// Returns the numeric code which specifies the specific type of identifier.
        /// </summary>
        [DataAttribute("type")]
        public IdentifierType? Code { get; private set; }

        /// <summary>
        /// Get the value of the identifier.
        /// </summary>
        public object Value
        {
            get
            {
                // A literal set by serialization waits in _parseFrom until the first read. It is
                // then parsed with the current Code through Parse(IdentifierType, string), which
                // throws FormatException if the text does not fit that code. Code must therefore
                // already be set, as the 'type' data attribute provides.
                if(_parseFrom != null &&
                    _value == null)
                {
                    var temp = OpenIdentifier.Parse(Code.Value, _parseFrom);
                    _value = temp.Value;
                    // Clearing the literal makes the parse run only once; later reads return the
                    // cached _value.
                    _parseFrom = null;
                }
                return _value;
            }
            set
            {
                // The code comes only from the runtime type, so a string always gets String, never
                // Utf16String. A null or an unsupported type gives Unknown and is refused before
                // any state changes.
                var code = GetIdentifierCode(value);
                if(code == IdentifierType.Unknown)
                {
                    throw new ArgumentException("The provided object is not a valid identifier type.");
                }
                // Code and _value are set together so they stay in step. A pending _parseFrom is
                // left alone but is ignored once _value is non-null.
                Code = code;
                _value = value;
            }
        }

        /// <summary>
        /// Readable form used by serialization. The getter returns ToString(), such as a Guid's
        /// usual text or URL-safe base64 for bytes. The setter only stores the text, leaving
        /// parsing to the Value getter, which relies on Code to know the type.
        /// </summary>
        [DataAttribute("literal")]
        public string LiteralStringValue
        {
            get
            {
                return ToString();
            }
            private set
            {
                _parseFrom = value;
            }
        }

        /// <summary>
        /// Used by serialization to access the in-memory value as a string.
        /// </summary>
        [DataProperty("value")]
        public string StringValue
        {
            get
            {
                // The format argument plays no part. The result is the URL-safe base64 of
                // ToByteArray, so it carries the type code as its first byte.
                return ToParsableString(null);
            }
            set
            {
                // Decodes the base64 and sets Code and the value together, replacing whatever the
                // instance held.
                ParseInternal(value);
            }
        }

        /// <summary>
        /// Get an identifier's coded type from the provided primitive value.
        /// </summary>
        public static IdentifierType GetIdentifierCode(object value)
        {
            // Null has no type to map, so it is Unknown, which the Value setter refuses.
            if (value == null)
                return IdentifierType.Unknown;

            return GetIdentifierCode(value.GetType());
        }

        /// <summary>
        /// Get an identifier's coded type from a primitive system type (typeof).
        /// </summary>
        public static IdentifierType GetIdentifierCode(System.Type resultType)
        {
            if (resultType == null)
                return IdentifierType.Unknown;

            // TypeCode covers the built-in primitives and string. An enum type reports the
            // TypeCode of its underlying integer type here.
            switch (System.Type.GetTypeCode(resultType))
            {
                case TypeCode.String:
                    return IdentifierType.String;
                case TypeCode.Char:
                    return IdentifierType.Char;
                case TypeCode.Boolean:
                    return IdentifierType.Boolean;
                case TypeCode.Byte:
                    return IdentifierType.Byte;
                case TypeCode.Int16:
                    return IdentifierType.Int16;
                case TypeCode.Int32:
                    return IdentifierType.Int32;
                case TypeCode.Int64:
                    return IdentifierType.Int64;
                case TypeCode.UInt16:
                    return IdentifierType.UInt16;
                case TypeCode.UInt32:
                    return IdentifierType.UInt32;
                case TypeCode.UInt64:
                    return IdentifierType.UInt64;
                case TypeCode.SByte:
                    return IdentifierType.SByte;
                case TypeCode.Decimal:
                    return IdentifierType.Decimal;
                case TypeCode.Single:
                    return IdentifierType.Single;
                case TypeCode.Double:
                    return IdentifierType.Double;
                case TypeCode.DateTime:
                    return IdentifierType.DateTime;
                default:
                    // Other types are matched by exact type against _allowed. A type derived from
                    // IPAddress, for example, does not match and falls through to Unknown.
                    if (resultType == _allowed[0])
                        return IdentifierType.Guid;

                    if (resultType == _allowed[1])
                        return IdentifierType.DateTimeOffset;

                    if (resultType == _allowed[2])
                        return IdentifierType.Binary;

                    if (resultType == _allowed[3])
                        return IdentifierType.TimeSpan;

                    if (resultType == _allowed[4])
                        return IdentifierType.SecurityIdentifier;

                    if (resultType == _allowed[5])
                        return IdentifierType.PaddedInteger;

                    if (resultType == _allowed[6])
                        return IdentifierType.IPAddress;

                    if (resultType == _allowed[7])
                        return IdentifierType.DistributedIdentifier;

                    break;
            }

            // Reached for object, DBNull and every type not listed above.
            return IdentifierType.Unknown;
        }

        /// <summary>
        /// This will return the object as a strongly typed value and can be used for any primitive value on .NET and many other system structures.
        /// </summary>
        /// <typeparam name="T">The type to cast the value as.</typeparam>
        /// <returns>The value of the identifier as a type of T.</returns>
        public T Get<T>()
        {
            // Casts the result of Cast. When T differs from the stored type, the value is whatever
            // DynamicCast.OpenCast returns, and a result that is not a T makes this cast throw
            // InvalidCastException.
            return (T)Cast(typeof(T));
        }

        public object Cast(System.Type resultType)
        {
            // Reading Value here may trigger the deferred literal parse.
            var item = Value;

            // On an exact type match, the stored object itself is returned with no conversion; for
            // byte[] the caller gets the very array this instance holds.
            if (item.GetType() == resultType)
                return item;

            // Otherwise the conversion is handed to DynamicCast.OpenCast with the target type.
            return DynamicCast.OpenCast(item, resultType);
        }

        /// <summary>
        /// Builds the binary form: one code byte, then the value's bytes produced below. On a
        /// little-endian machine, Int32 5 becomes {Int32 code, 5}.
        /// </summary>
        public byte[] ToByteArray()
        {
            byte[] binaryValue = null;
            bool hasLength = false;

            // A null Code is treated as Unknown, which matches no case.
            switch (Code ?? IdentifierType.Unknown)
            {
                case IdentifierType.Binary:
                    binaryValue = (byte[])Value;
                    break;
                case IdentifierType.Boolean:
                    binaryValue = BitConverter.GetBytes((bool)Value);
                    // hasLength marks fixed-width values whose trailing zero bytes are dropped
                    // below and restored by PadTo in DeserializeInternal. So true is written as
                    // {1}, and false ends up with no payload byte at all.
                    hasLength = true;
                    break;
                case IdentifierType.SByte:
                    // Reinterprets the bits, so -1 is written as 0xFF and 0 is trimmed to nothing.
                    binaryValue = new byte[] { unchecked((byte)(sbyte)Value) };
                    hasLength = true;
                    break;
                case IdentifierType.Byte:
                    binaryValue = BitConverter.GetBytes((byte)Value);
                    hasLength = true;
                    break;
                case IdentifierType.Int16:
                    binaryValue = BitConverter.GetBytes((short)Value);
                    hasLength = true;
                    break;
                case IdentifierType.Int32:
                    binaryValue = BitConverter.GetBytes((int)Value);
                    hasLength = true;
                    break;
                case IdentifierType.Int64:
                    binaryValue = BitConverter.GetBytes((long)Value);
                    hasLength = true;
                    break;
                case IdentifierType.UInt16:
                    binaryValue = BitConverter.GetBytes((ushort)Value);
                    hasLength = true;
                    break;
                case IdentifierType.UInt32:
                    binaryValue = BitConverter.GetBytes((uint)Value);
                    hasLength = true;
                    break;
                case IdentifierType.UInt64:
                    binaryValue = BitConverter.GetBytes((ulong)Value);
                    hasLength = true;
                    break;
                // Floating-point, decimal and char bytes keep their full width, because their
                // readers in DeserializeInternal take the bytes without PadTo.
                case IdentifierType.Single:
                    binaryValue = BitConverter.GetBytes((float)Value);
                    break;
                case IdentifierType.Double:
                    binaryValue = BitConverter.GetBytes((double)Value);
                    break;
                case IdentifierType.Decimal:
                    binaryValue = DecimalPrimitive.GetBytes((decimal)Value);
                    break;
                case IdentifierType.DateTime:
                    var dateTimeValue = (DateTime)Value;
                    // The time is moved to UTC before encoding. A local DateTime therefore comes
                    // back as the same instant with Utc kind, not in its local form.
                    dateTimeValue = dateTimeValue.ToUniversalTime();
                    binaryValue = BitConverter.GetBytes(dateTimeValue.ToBinary());
                    hasLength = true;
                    break;
                case IdentifierType.DateTimeOffset:
                    // Only the UTC instant of the offset value is taken.
                    // Reading it back gives a DateTimeOffset built from that UTC time.
                    var dateTimeOffsetValue = ((DateTimeOffset)Value).UtcDateTime;
                    dateTimeOffsetValue = dateTimeOffsetValue.ToUniversalTime();
                    binaryValue = BitConverter.GetBytes(dateTimeOffsetValue.ToBinary());
                    hasLength = true;
                    break;
                case IdentifierType.TimeSpan:
                    // Only the tick count is stored; one second, for example, is 10,000,000 ticks.
                    binaryValue = BitConverter.GetBytes(((TimeSpan)Value).Ticks);
                    hasLength = true;
                    break;
                case IdentifierType.Char:
                    binaryValue = BitConverter.GetBytes((char)Value);
                    break;
                case IdentifierType.String:
                    // Strings are written without a length prefix, because the payload always runs
                    // to the end of the array.
                    binaryValue = System.Text.Encoding.UTF8.GetBytes((string)Value);
                    break;
                case IdentifierType.Utf16String:
                    binaryValue = System.Text.Encoding.Unicode.GetBytes((string)Value);
                    break;
                case IdentifierType.Guid:
                    binaryValue = ((Guid)Value).ToByteArray();
                    break;
                case IdentifierType.IPAddress:
                    binaryValue = ((IPAddress)Value).GetAddressBytes();
                    break;
                case IdentifierType.SecurityIdentifier:
                    var sid = ((SecurityIdentifier)Value);
                    // GetBinaryForm fills a buffer the caller supplies, so the buffer is sized
                    // from BinaryLength first.
                    binaryValue = new byte[sid.BinaryLength];
                    sid.GetBinaryForm(binaryValue, 0);
                    break;
                case IdentifierType.PaddedInteger:
                    binaryValue = ((PaddedInteger)Value).ToByteArray();
                    break;
                case IdentifierType.DistributedIdentifier:
                    binaryValue = ((DistributedIdentifier)Value).ToByteArray();
                    break;
            }

            // Counts zero bytes from the end; on a little-endian machine these are the high-order
            // bytes. For example, Int64 300 is {44,1,0,0,0,0,0,0}, which trims 6 bytes and leaves
            // two payload bytes.
            int trailing = 0;

            if (hasLength)
            {
                // The loop stops at the first non-zero byte, so an all-zero value trims every one
                // of its bytes.
                for (int i = binaryValue.Length - 1; i >= 0; --i)
                {
                    if (binaryValue[i] != 0)
                        break;
                    trailing++;
                }
            }

            // One extra slot holds the code byte at index 0, and the payload minus the trimmed
            // tail is copied after it.
            var returnValue = new byte[binaryValue.Length - trailing + 1];
            returnValue[0] = (byte)Code.Value;
            Array.Copy(binaryValue, 0, returnValue, 1, binaryValue.Length - trailing);
            return returnValue;
        }

        /// <summary>
        /// Construct an instance from a byte-array. The array must begin with the valid code for the identifier type.
        /// </summary>
        /// <param name="value">The array containing the value.</param>
        public static OpenIdentifier FromByteArray(byte[] value)
        {
            // Null input gives null rather than an exception, while an empty array reaches
            // DeserializeInternal and throws ArgumentException.
            if (value == null)
                return null;

            var oid = new OpenIdentifier();
            oid.DeserializeInternal(value);
            return oid;
        }

        private void DeserializeInternal(byte[] bytes)
        {
            if (bytes == null)
                throw new ArgumentNullException("Must provide the binary form of an Open Identifier.");

            if (bytes.Length == 0)
                throw new ArgumentException("The binary form of an Open Identifier must contain at least 1 byte.");

            // The first byte is taken as the code without a range check. A byte that names no case
            // below leaves _value null, with Code set to that byte.
            Code = ((IdentifierType)bytes[0]);

            // The payload is copied out so the instance never holds the caller's array, which
            // matters for Binary values stored as they are.
            byte[] value = new byte[bytes.Length - 1];
            Array.Copy(bytes, 1, value, 0, value.Length);

            switch (Code ?? IdentifierType.Unknown)
            {
                case IdentifierType.Binary:
                    _value = value;
                    break;
                case IdentifierType.Boolean:
                    // PadTo restores the zero bytes ToByteArray trimmed, so an empty payload reads
                    // as false or as zero.
                    _value = BitConverter.ToBoolean(PadTo(value, 1), 0);
                    break;
                case IdentifierType.SByte:
                    _value = (sbyte)PadTo(value, 1)[0];
                    break;
                case IdentifierType.Byte:
                    _value = (byte)PadTo(value, 1)[0];
                    break;
                case IdentifierType.Int16:
                    _value = BitConverter.ToInt16(PadTo(value, 2), 0);
                    break;
                case IdentifierType.Int32:
                    _value = BitConverter.ToInt32(PadTo(value, 4), 0);
                    break;
                case IdentifierType.Int64:
                    _value = BitConverter.ToInt64(PadTo(value, 8), 0);
                    break;
                case IdentifierType.UInt16:
                    _value = BitConverter.ToUInt16(PadTo(value, 2), 0);
                    break;
                case IdentifierType.UInt32:
                    _value = BitConverter.ToUInt32(PadTo(value, 4), 0);
                    break;
                case IdentifierType.UInt64:
                    _value = BitConverter.ToUInt64(PadTo(value, 8), 0);
                    break;
                case IdentifierType.Single:
                    // Single and Double are read at full width, matching ToByteArray, which does
                    // not trim them.
                    _value = BitConverter.ToSingle(value, 0);
                    break;
                case IdentifierType.Double:
                    _value = BitConverter.ToDouble(value, 0);
                    break;
                case IdentifierType.Decimal:
                    _value = DecimalPrimitive.ToDecimal(value);
                    break;
                case IdentifierType.DateTime:
                    // FromBinary restores the Kind that ToBinary stored, so a value written by
                    // ToByteArray comes back as UTC.
                    _value = DateTime.FromBinary(BitConverter.ToInt64(PadTo(value, 8), 0));
                    break;
                case IdentifierType.DateTimeOffset:
                    // Because the DateTimeOffset is built from a UTC DateTime, its offset is zero
                    // whatever offset the original had.
                    _value = new DateTimeOffset(DateTime.FromBinary(BitConverter.ToInt64(PadTo(value, 8), 0)));
                    break;
                case IdentifierType.TimeSpan:
                    _value = TimeSpan.FromTicks(BitConverter.ToInt64(PadTo(value, 8), 0));
                    break;
                case IdentifierType.Char:
                    _value = BitConverter.ToChar(value, 0);
                    break;
                case IdentifierType.String:
                    // Strings take every remaining byte, matching the unprefixed UTF-8 and UTF-16
                    // writes in ToByteArray.
                    _value = System.Text.Encoding.UTF8.GetString(value);
                    break;
                case IdentifierType.Utf16String:
                    _value = System.Text.Encoding.Unicode.GetString(value);
                    break;
                case IdentifierType.Guid:
                    _value = new Guid(value);
                    break;
                case IdentifierType.IPAddress:
                    _value = new IPAddress(value);
                    break;
                case IdentifierType.SecurityIdentifier:
                    _value = new SecurityIdentifier(value, 0);
                    break;
                case IdentifierType.PaddedInteger:
                    _value = new PaddedInteger(value);
                    break;
                case IdentifierType.DistributedIdentifier:
                    _value = DistributedIdentifier.FromByteArray(value);
                    break;
            }
        }

        /// <summary>
        /// Returns the same array when it already has the requested length. Otherwise it returns a
        /// zero-filled array of that length with the input at the start, so {5} padded to 4 gives
        /// {5,0,0,0}. An input longer than length makes Array.Copy throw ArgumentException.
        /// </summary>
        private static byte[] PadTo(byte[] value,
            int length)
        {
            if (value.Length == length)
                return value;

            var paddedValue = new byte[length];
            Array.Copy(value, 0, paddedValue, 0, value.Length);
            return paddedValue;
        }

        /// <summary>
        /// Returns the base64 URL-safe encoded string, or the ToString() if the value is not a byte-array.
        /// </summary>
        public override string ToString()
        {
            // An empty instance returns null rather than an empty string.
            if (Value == null)
                return null;

            if (Value is byte[] bytes)
                return ((IByteArrayEncoding)Base64.Url).Encode(bytes);

            // Non-array values use their own ToString, so numbers and dates follow the current
            // culture's formatting.
            return Value?.ToString();
        }

        /// <summary>
        /// Encodes the full binary form as text. A Guid, for example, gives its code byte plus 16
        /// bytes, 17 bytes in all before encoding.
        /// </summary>
        public string ToParsableString(string format)
        {
            var bytes = ToByteArray();
            return ((IByteArrayEncoding)Base64.Url).Encode(bytes);
        }

        private void ParseInternal(string value)
        {
            // Blank or whitespace-only text becomes an empty String identifier instead of being
            // decoded, so it never reaches DeserializeInternal's empty-array check.
            if (string.IsNullOrWhiteSpace(value))
            {
                Code = IdentifierType.String;
                Value = string.Empty;
                return;
            }

            // Any other text must be URL-safe base64 of a binary form whose first byte is the
            // code.
            var bytes = Base64.Url.GetBytes(value);
            DeserializeInternal(bytes);
        }

        /// <summary>
        /// Expects the StringValue form, not readable text; readable text such as "42" goes through
        /// Parse(IdentifierType, string). Null gives null, and blank text gives an empty String
        /// identifier.
        /// </summary>
        public static OpenIdentifier Parse(string value)
        {
            if (value == null)
                return null;

            var oid = new OpenIdentifier();
            oid.ParseInternal(value);
            return oid;
        }

        /// <summary>
        /// The format provider plays no part; this overload defers to Parse(string).
        /// </summary>
        public static OpenIdentifier Parse(string value, IFormatProvider provider)
        {
            return Parse(value);
        }

        /// <summary>
        /// Throwing wrapper over TryParse. The message names the code, for example "Unable to parse
        /// Guid from the provided value."
        /// </summary>
        public static OpenIdentifier Parse(IdentifierType code, string value)
        {
            if (TryParse(code, value, out OpenIdentifier result))
                return result;

            throw new FormatException(string.Format("Unable to parse {0} from the provided value.", code.ToString()));
        }

        /// <summary>
        /// Reads readable text for a given code, picking the parser by code. Only the branch for
        /// that code can succeed; if its parse fails, every later check is false too, and the
        /// method ends with a null result and false. Numeric and date TryParse calls without a
        /// provider use the current culture.
        /// </summary>
        public static bool TryParse(IdentifierType code, string value, out OpenIdentifier result)
        {
            try
            {
                // Any text is accepted for both string codes. The result is built through the
                // implicit string operator, though, so its code is String even when Utf16String
                // was asked for. A null value throws inside the Value setter and is caught below
                // as false.
                if (code == IdentifierType.String ||
                    code == IdentifierType.Utf16String)
                {
                    result = value;
                    return true;
                }

                if (code == IdentifierType.Int64 &&
                    long.TryParse(value, out long int64Value))
                {
                    result = int64Value;
                    return true;
                }

                if (code == IdentifierType.Int32 &&
                    int.TryParse(value, out int int32Value))
                {
                    result = int32Value;
                    return true;
                }

                if (code == IdentifierType.Guid &&
                    Guid.TryParse(value, out Guid guidValue))
                {
                    result = guidValue;
                    return true;
                }

                // SecurityIdentifier is built with a constructor rather than a TryParse, so its
                // exception is caught locally and turned into false.
                if (code == IdentifierType.SecurityIdentifier)
                {
                    try
                    {
                        result = new SecurityIdentifier(value);
                        return true;
                    }
                    catch
                    {
                        result = null;
                        return false;
                    }
                }

                if (code == IdentifierType.Decimal &&
                    decimal.TryParse(value, out decimal decimalValue))
                {
                    result = decimalValue;
                    return true;
                }

                if (code == IdentifierType.Byte &&
                    byte.TryParse(value, out byte byteValue))
                {
                    result = byteValue;
                    return true;
                }

                if (code == IdentifierType.Int16 &&
                    short.TryParse(value, out short int16Value))
                {
                    result = int16Value;
                    return true;
                }

                if (code == IdentifierType.UInt16 &&
                    ushort.TryParse(value, out ushort uint16Value))
                {
                    result = uint16Value;
                    return true;
                }

                if (code == IdentifierType.UInt32 &&
                    uint.TryParse(value, out uint uint32Value))
                {
                    result = uint32Value;
                    return true;
                }

                if (code == IdentifierType.UInt64 &&
                    ulong.TryParse(value, out ulong uint64Value))
                {
                    result = uint64Value;
                    return true;
                }

                if (code == IdentifierType.Single &&
                    float.TryParse(value, out float floatValue))
                {
                    result = floatValue;
                    return true;
                }

                if (code == IdentifierType.Double &&
                    double.TryParse(value, out double doubleValue))
                {
                    result = doubleValue;
                    return true;
                }
                
                if (code == IdentifierType.SByte &&
                    sbyte.TryParse(value, out sbyte sbyteValue))
                {
                    result = sbyteValue;
                    return true;
                }

                if (code == IdentifierType.DateTime &&
                    DateTime.TryParse(value, out DateTime dateTimeValue))
                {
                    result = dateTimeValue;
                    return true;
                }

                if (code == IdentifierType.DateTimeOffset &&
                    DateTimeOffset.TryParse(value, out DateTimeOffset dateTimeOffsetValue))
                {
                    result = dateTimeOffsetValue;
                    return true;
                }

                if (code == IdentifierType.TimeSpan &&
                    TimeSpan.TryParse(value, out TimeSpan timeSpanValue))
                {
                    result = timeSpanValue;
                    return true;
                }

                // Char needs exactly one character, so both "ab" and "" fail.
                if (code == IdentifierType.Char &&
                    value.Length == 1)
                {
                    result = value[0];
                    return true;
                }

                if (code == IdentifierType.IPAddress &&
                    IPAddress.TryParse(value, out IPAddress ipValue))
                {
                    result = ipValue;
                    return true;
                }

                // Binary text is URL-safe base64 of the bytes alone, with no code byte in front.
                if (code == IdentifierType.Binary &&
                    Base64.Url.TryGetBytes(value, out byte[] bytesValue))
                {
                    result = bytesValue;
                    return true;
                }

                // Boolean text goes through BoolPrimitive.TryParseExtended, so the accepted
                // spellings are the ones that method allows.
                if (code == IdentifierType.Boolean &&
                    BoolPrimitive.TryParseExtended(value, out bool boolValue))
                {
                    result = boolValue;
                    return true;
                }

                if (code == IdentifierType.PaddedInteger &&
                    PaddedInteger.TryParse(value, out PaddedInteger pIntValue))
                {
                    result = pIntValue;
                    return true;
                }

                if (code == IdentifierType.DistributedIdentifier &&
                    DistributedIdentifier.TryParse(value, out DistributedIdentifier distValue))
                {
                    result = distValue;
                    return true;
                }
            }
            catch { }

            // Reached when the code's parse failed or when any parser or the building of the
            // result threw.
            result = null;
            return false;
        }

        /// <summary>
        /// Each implicit conversion wraps its value through the Value setter. A null reference such
        /// as (byte[])null or (string)null maps to Unknown and throws ArgumentException.
        /// </summary>
        public static implicit operator OpenIdentifier(byte[] right)
        {
            return new OpenIdentifier(right);
        }

        public static implicit operator OpenIdentifier(string right)
        {
            return new OpenIdentifier(right);
        }

        public static implicit operator OpenIdentifier(char right)
        {
            return new OpenIdentifier(right);
        }

        public static implicit operator OpenIdentifier(bool right)
        {
            return new OpenIdentifier(right);
        }

        public static implicit operator OpenIdentifier(byte right)
        {
            return new OpenIdentifier(right);
        }

        public static implicit operator OpenIdentifier(sbyte right)
        {
            return new OpenIdentifier(right);
        }

        public static implicit operator OpenIdentifier(short right)
        {
            return new OpenIdentifier(right);
        }

        public static implicit operator OpenIdentifier(int right)
        {
            return new OpenIdentifier(right);
        }

        public static implicit operator OpenIdentifier(long right)
        {
            return new OpenIdentifier(right);
        }

        public static implicit operator OpenIdentifier(ushort right)
        {
            return new OpenIdentifier(right);
        }

        public static implicit operator OpenIdentifier(uint right)
        {
            return new OpenIdentifier(right);
        }

        public static implicit operator OpenIdentifier(ulong right)
        {
            return new OpenIdentifier(right);
        }

        public static implicit operator OpenIdentifier(float right)
        {
            return new OpenIdentifier(right);
        }

        public static implicit operator OpenIdentifier(double right)
        {
            return new OpenIdentifier(right);
        }

        public static implicit operator OpenIdentifier(decimal right)
        {
            return new OpenIdentifier(right);
        }

        public static implicit operator OpenIdentifier(Guid right)
        {
            return new OpenIdentifier(right);
        }

        public static implicit operator OpenIdentifier(DateTime right)
        {
            return new OpenIdentifier(right);
        }

        public static implicit operator OpenIdentifier(DateTimeOffset right)
        {
            return new OpenIdentifier(right);
        }

        public static implicit operator OpenIdentifier(TimeSpan right)
        {
            return new OpenIdentifier(right);
        }

        /// <summary>
        /// The remaining sources are matched the same way, by exact runtime type in
        /// GetIdentifierCode, and a null again throws in the Value setter.
        /// </summary>
        public static implicit operator OpenIdentifier(IPAddress right)
        {
            return new OpenIdentifier(right);
        }

        public static implicit operator OpenIdentifier(SecurityIdentifier right)
        {
            return new OpenIdentifier(right);
        }

        public static implicit operator OpenIdentifier(PaddedInteger right)
        {
            return new OpenIdentifier(right);
        }

        public static implicit operator OpenIdentifier(DistributedIdentifier right)
        {
            return new OpenIdentifier(right);
        }

        /// <summary>
        /// Explicit conversions to reference types turn a null identifier into null; the value-type
        /// ones below throw InvalidCastException instead. All go through Get&lt;T&gt;, so a
        /// different stored type is converted by DynamicCast.OpenCast.
        /// </summary>
        public static explicit operator byte[](OpenIdentifier right)
        {
            if (right == null)
                return null;

            return right.Get<byte[]>();
        }

        public static explicit operator string(OpenIdentifier right)
        {
            if (right == null)
                return null;

            return right.Get<string>();
        }

        /// <summary>
        /// A value type cannot hold null, so a null identifier is refused with
        /// InvalidCastException.
        /// </summary>
        public static explicit operator char(OpenIdentifier right)
        {
            if (right == null)
                throw new InvalidCastException();

            return right.Get<char>();
        }

        public static explicit operator bool(OpenIdentifier right)
        {
            if (right == null)
                throw new InvalidCastException();

            return right.Get<bool>();
        }

        public static explicit operator byte(OpenIdentifier right)
        {
            if (right == null)
                throw new InvalidCastException();

            return right.Get<byte>();
        }

        public static explicit operator sbyte(OpenIdentifier right)
        {
            if (right == null)
                throw new InvalidCastException();

            return right.Get<sbyte>();
        }

        public static explicit operator short(OpenIdentifier right)
        {
            if (right == null)
                throw new InvalidCastException();

            return right.Get<short>();
        }

        public static explicit operator int(OpenIdentifier right)
        {
            if (right == null)
                throw new InvalidCastException();

            return right.Get<int>();
        }

        public static explicit operator long(OpenIdentifier right)
        {
            if (right == null)
                throw new InvalidCastException();

            return right.Get<long>();
        }

        public static explicit operator ushort(OpenIdentifier right)
        {
            if (right == null)
                throw new InvalidCastException();

            return right.Get<ushort>();
        }

        public static explicit operator uint(OpenIdentifier right)
        {
            if (right == null)
                throw new InvalidCastException();

            return right.Get<uint>();
        }

        public static explicit operator ulong(OpenIdentifier right)
        {
            if (right == null)
                throw new InvalidCastException();

            return right.Get<ulong>();
        }

        public static explicit operator float(OpenIdentifier right)
        {
            if (right == null)
                throw new InvalidCastException();

            return right.Get<float>();
        }

        public static explicit operator double(OpenIdentifier right)
        {
            if (right == null)
                throw new InvalidCastException();

            return right.Get<double>();
        }

        public static explicit operator decimal(OpenIdentifier right)
        {
            if (right == null)
                throw new InvalidCastException();

            return right.Get<decimal>();
        }

        public static explicit operator Guid(OpenIdentifier right)
        {
            if (right == null)
                throw new InvalidCastException();

            return right.Get<Guid>();
        }

        public static explicit operator DateTime(OpenIdentifier right)
        {
            if (right == null)
                throw new InvalidCastException();

            return right.Get<DateTime>();
        }

        public static explicit operator DateTimeOffset(OpenIdentifier right)
        {
            if (right == null)
                throw new InvalidCastException();

            return right.Get<DateTimeOffset>();
        }

        public static explicit operator TimeSpan(OpenIdentifier right)
        {
            if (right == null)
                throw new InvalidCastException();

            return right.Get<TimeSpan>();
        }

        public static explicit operator IPAddress(OpenIdentifier right)
        {
            if (right == null)
                return null;

            return right.Get<IPAddress>();
        }

        public static explicit operator SecurityIdentifier(OpenIdentifier right)
        {
            if (right == null)
                return null;

            return right.Get<SecurityIdentifier>();
        }

        public static explicit operator PaddedInteger(OpenIdentifier right)
        {
            if (right == null)
                return null;

            return right.Get<PaddedInteger>();
        }

        /// <summary>
        /// Compares an identifier with another identifier or with a raw value, so an identifier
        /// holding int 5 equals (object)5.
        /// </summary>
        public override bool Equals(object obj)
        {
            var value = Value;
            // An empty instance equals only null.
            if (value == null)
            {
                return obj == null;
            }

            if (obj == null)
            {
                return false;
            }

            if (obj is OpenIdentifier oid)
            {
                return Equals(oid);
            }

            // A raw object is compared with the boxed value's Equals, which needs the same type;
            // an Int32 5 does not equal a long 5.
            return value.Equals(obj);
        }

        public bool Equals(OpenIdentifier oid)
        {
            // This null test goes through operator ==, which ends in a reference check, so the two
            // do not call each other endlessly.
            if (oid == null)
                return false;

            // Arrays are compared by content, so two separate arrays with the same bytes are
            // equal. The other side must also hold a byte[] of the same length.
            if (Value is byte[] bytes)
            {
                var equalTo = oid.Value as byte[];

                if (equalTo == null ||
                    equalTo.Length != bytes.Length)
                {
                    return false;
                }

                for (int i = 0; i < bytes.Length; i++)
                {
                    if (bytes[i] != equalTo[i])
                        return false;
                }

                return true;
            }

            // An empty instance equals only null, as in Equals(object).
            if (Value == null)
                return false;

            // Other values use the stored value's Equals, so the types must match: Int32 5 and
            // Int64 5 are not equal. A String and a Utf16String holding the same text are equal,
            // because both hold a string.
            return Value.Equals(oid.Value);
        }

        /// <summary>
        /// Both sides are cast to object for the null checks so this operator does not call itself.
        /// Two nulls are equal, and a null never equals a non-null.
        /// </summary>
        public static bool operator ==(OpenIdentifier item, OpenIdentifier check)
        {
            if ((object)item == null)
                return (object)check == null;

            return item.Equals(check);
        }

        public static bool operator !=(OpenIdentifier item, OpenIdentifier check)
        {
            if ((object)item == null)
                return (object)check != null;

            return !item.Equals(check);
        }

        /// <summary>
        /// Ordering used for sorting. It throws InvalidOperationException for pairs TryCompare
        /// cannot order, such as two different IP addresses.
        /// </summary>
        public int CompareTo(OpenIdentifier value)
        {
            if (!TryCompare(value, out int result))
                throw new InvalidOperationException("The provided value does not have a type that is comparable with the instance.");

            return result;
        }

        /// <summary>
        /// Null sorts before any instance. A non-null left uses CompareTo, so this method can
        /// throw.
        /// </summary>
        public static int Compare(OpenIdentifier left, OpenIdentifier right)
        {
            if(left == null)
            {
                return (right == null) ? 0 : -1;
            }

            return left.CompareTo(right);
        }

        /// <summary>
        /// Non-throwing form of Compare. A null left is always comparable, giving 0 against null
        /// and -1 otherwise.
        /// </summary>
        public static bool TryCompare(OpenIdentifier left, OpenIdentifier right, out int result)
        {
            result = 0;
            if(left == null)
            {
                result = (right == null) ? 0 : -1;
                return true;
            }

            return left.TryCompare(right, out result);
        }

        /// <summary>
        /// Orders this instance against another by converting the other value to this instance's
        /// type with Get&lt;T&gt;, so the left side's Code decides. For example, Int32 7 against
        /// Int64 9 gives -1 if OpenCast turns 9 into an int.
        /// </summary>
        public bool TryCompare(OpenIdentifier value, out int result)
        {
            var item = Value;
            result = 0;
            // A null argument, or one with no value, sorts first: the result is 1, or 0 when this
            // instance is empty too.
            if (value == null)
            {
                result = (item == null) ? 0 : 1;
                return true;
            }

            if (value.Value == null)
            {
                result = (item == null) ? 0 : 1;
                return true;
            }

            // The other value is known to be non-null here, so an empty instance always gives -1.
            if (item == null)
            {
                result = (value.Value == null) ? 0 : -1;
                return true;
            }
            
            // A failed conversion or cast throws inside this try and is reported as false.
            try
            {
                // A null Code is treated as Unknown, which no case matches, so the result is
                // false.
                switch (Code ?? IdentifierType.Unknown)
                {
                    case IdentifierType.Binary:
                        result = CompareBytes((byte[])item, value.Get<byte[]>());
                        return true;
                    case IdentifierType.Boolean:
                        result = ((bool)item).CompareTo(value.Get<bool>());
                        return true;
                    case IdentifierType.SByte:
                        result = ((sbyte)item).CompareTo(value.Get<sbyte>());
                        return true;
                    case IdentifierType.Byte:
                        result = ((byte)item).CompareTo(value.Get<byte>());
                        return true;
                    case IdentifierType.Int16:
                        result = ((short)item).CompareTo(value.Get<short>());
                        return true;
                    case IdentifierType.Int32:
                        result = ((int)item).CompareTo(value.Get<int>());
                        return true;
                    case IdentifierType.Int64:
                        result = ((long)item).CompareTo(value.Get<long>());
                        return true;
                    case IdentifierType.UInt16:
                        result = ((ushort)item).CompareTo(value.Get<ushort>());
                        return true;
                    case IdentifierType.UInt32:
                        result = ((uint)item).CompareTo(value.Get<uint>());
                        return true;
                    case IdentifierType.UInt64:
                        result = ((ulong)item).CompareTo(value.Get<ulong>());
                        return true;
                    case IdentifierType.Single:
                        result = ((float)item).CompareTo(value.Get<float>());
                        return true;
                    case IdentifierType.Double:
                        result = ((double)item).CompareTo(value.Get<double>());
                        return true;
                    case IdentifierType.Decimal:
                        result = ((decimal)item).CompareTo(value.Get<decimal>());
                        return true;
                    case IdentifierType.DateTime:
                        result = ((DateTime)item).CompareTo(value.Get<DateTime>());
                        return true;
                    case IdentifierType.DateTimeOffset:
                        result = ((DateTimeOffset)item).CompareTo(value.Get<DateTimeOffset>());
                        return true;
                    case IdentifierType.TimeSpan:
                        result = ((TimeSpan)item).CompareTo(value.Get<TimeSpan>());
                        return true;
                    case IdentifierType.Char:
                        result = ((char)item).CompareTo(value.Get<char>());
                        return true;
                    case IdentifierType.String:
                        // string.Compare without options compares with the current culture and is
                        // case-sensitive.
                        result = string.Compare((string)item, value.Get<string>());
                        return true;
                    case IdentifierType.Utf16String:
                        result = string.Compare((string)item, value.Get<string>());
                        return true;
                    case IdentifierType.Guid:
                        result = ((Guid)item).CompareTo(value.Get<Guid>());
                        return true;
                    case IdentifierType.IPAddress:
                        // IP addresses have no ordering here: equal addresses give 0 and true,
                        // while unequal ones break out to false.
                        if(((IPAddress)item).Equals(value.Get<IPAddress>()))
                        {
                            result = 0;
                            return true;
                        }
                        break;
                    case IdentifierType.SecurityIdentifier:
                        result = ((SecurityIdentifier)item).CompareTo(value.Get<SecurityIdentifier>());
                        return true;
                    case IdentifierType.PaddedInteger:
                        result = ((PaddedInteger)item).CompareTo(value.Get<PaddedInteger>());
                        return true;
                    case IdentifierType.DistributedIdentifier:
                        result = ((DistributedIdentifier)item).CompareTo(value.Get<DistributedIdentifier>());
                        return true;
                }
            }
            catch { return false; }

            return false;
        }

        /// <summary>
        /// Compares byte by byte up to the shorter length, then by length. So {2} sorts after {1,
        /// 9}, and {1, 2} sorts before {1, 2, 0}.
        /// </summary>
        private int CompareBytes(byte[] left, byte[] right)
        {
            int result = 0;
            int count = left.Length < right.Length ? left.Length : right.Length;

            for (int i = 0; i < count; i++)
            {
                result = left[i].CompareTo(right[i]);
                if (result != 0)
                    break;
            }

            if (result == 0)
                result = left.Length.CompareTo(right.Length);

            return result;
        }

        /// <summary>
        /// Every relational operator returns false when TryCompare cannot order the pair, so for
        /// two different IP addresses both &lt; and &gt;= are false.
        /// </summary>
        public static bool operator <(OpenIdentifier left, OpenIdentifier right)
        {
            if (!TryCompare(left, right, out int result))
                return false;

            // Any negative result counts as less.
            return (result < 0);
        }

        public static bool operator <=(OpenIdentifier left, OpenIdentifier right)
        {
            if (!TryCompare(left, right, out int result))
                return false;

            return (result <= 0);
        }

        public static bool operator >(OpenIdentifier left, OpenIdentifier right)
        {
            if (!TryCompare(left, right, out int result))
                return false;

            return (result > 0);
        }

        public static bool operator >=(OpenIdentifier left, OpenIdentifier right)
        {
            if (!TryCompare(left, right, out int result))
                return false;

            return (result >= 0);
        }

        /// <summary>
        /// True for the eight integral codes, signed and unsigned; Char, Boolean and PaddedInteger
        /// are not included.
        /// </summary>
        public static bool IsInteger(IdentifierType type)
        {
            switch (type)
            {
                case IdentifierType.SByte:
                case IdentifierType.Byte:
                case IdentifierType.Int16:
                case IdentifierType.UInt16:
                case IdentifierType.Int32:
                case IdentifierType.UInt32:
                case IdentifierType.Int64:
                case IdentifierType.UInt64:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The integral codes plus Single, Double and Decimal; Char and PaddedInteger are not
        /// included.
        /// </summary>
        public static bool IsNumeric(IdentifierType type)
        {
            switch (type)
            {
                case IdentifierType.SByte:
                case IdentifierType.Byte:
                case IdentifierType.Int16:
                case IdentifierType.UInt16:
                case IdentifierType.Int32:
                case IdentifierType.UInt32:
                case IdentifierType.Int64:
                case IdentifierType.UInt64:
                case IdentifierType.Single:
                case IdentifierType.Double:
                case IdentifierType.Decimal:
                    return true;
            }
            return false;

        }
    }
}
