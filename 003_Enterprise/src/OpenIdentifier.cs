/*
 * Wraps one identifier value of a fixed set of primitive, text, binary and domain types, and
 * records which kind it holds in Code. The Value setter derives Code from the value's runtime
 * type. ToByteArray writes a code byte followed by a payload, and DeserializeInternal reads that
 * layout back, so the two switches must stay in step. StringValue carries the bytes as base64url
 * text. Parse and TryParse instead turn plain text into a value when its code is already known.
 * Equality, ordering and the cast operators all work on the unwrapped Value, converting the other
 * side where needed.
 */
using Enterprise.Reflection;
using System;
using System.Runtime.Serialization;
using System.Text;

namespace Enterprise
{
	using Serialization;

	/// <summary>
	/// The OpenIdentifier datatype is usually used as a field or property datatype when defining a
	/// DataClass or DataStructure. It can support many different wrapped datatypes and ids.
	/// 
	/// The input type is defined by the IdentifierType enumeration.
	/// </summary>
	[DataRoot]
	[PrimaryKey(DataValue.ParsableString)]
	[DataContract(Name = "OpenIdentifier", Namespace = "urn:enterprise")]
	public sealed class OpenIdentifier : IParsableString, IComparable<OpenIdentifier>
	{
		/// <summary>
		/// GetIdentifierCode matches these types by index and by exact runtime type, so the order
		/// must match its checks: 0 Guid, 1 byte[], 2 TimeSpan, 3 PaddedInteger, 4 ShardIdentifier.
		/// A subclass of one of them yields Unknown.
		/// </summary>
		private static Type[] _allowed = new Type[] { typeof(Guid), typeof(byte[]), typeof(TimeSpan), typeof(PaddedInteger), typeof(ShardIdentifier) };

		/// <summary>
		/// Leaves Value null and _parseFrom null, so the instance stays empty until a deserializer,
		/// parser or setter fills it.
		/// </summary>
		public OpenIdentifier()
		{
			this.Code = IdentifierType.Unknown;
		}

		/// <summary>
		/// Goes through the Value setter, so Code comes from the value's runtime type and
		/// unsupported types throw ArgumentException. A null value is accepted and gives Empty.
		/// </summary>
		public OpenIdentifier(object value)
		{
			this.Value = value;
		}

		/// <summary>
		/// Hashes the unwrapped value, so an identifier hashes like the object it wraps. With no
		/// value it falls back to the reference hash.
		/// </summary>
		public override int GetHashCode() =>
			this.Value == null ? base.GetHashCode() : this.Value.GetHashCode();

		#region Fields

		private object _value;
		/// <summary>
		/// Holds the literal text set through LiteralStringValue until Value is first read. It is
		/// then parsed with whatever Code holds at that moment.
		/// </summary>
		private string _parseFrom;

		#endregion

		#region Properties

		/// <summary>
		/// Serialized next to "literal". Code must be restored before Value is read, because the
		/// deferred parse of the literal depends on it.
		/// </summary>
		[DataAttribute("type", DataSetType.Content)]
		public Enum<IdentifierType> Code { get; private set; }

		public object Value
		{
			get
			{
				// The deferred parse runs only while no value is stored. Parse throws
				// FormatException for text that does not fit Code, and for codes TryParse has no
				// branch for, such as Decimal or DateTime. _parseFrom is cleared only after a
				// successful parse, so a failed read is retried on the next access.
				if (_parseFrom != null && this._value == null)
				{
					// determine if we have to generate the value
					var parsed = OpenIdentifier.Parse((IdentifierType)this.Code, _parseFrom);
					this._value = parsed.Value;
					_parseFrom = null;
				}
				return _value;
			}
			set
			{
				// The value is stored as given. A DateTimeOffset keeps its type even though Code
				// becomes DateTime.
				var type = GetIdentifierCode(value);
				if (type == IdentifierType.Unknown)
					throw new ArgumentException("The provided object is not a valid identifier type.");
				this.Code = type;
				this._value = value;
			}
		}

		[DataAttribute("literal", DataSetType.Content)]
		public string LiteralStringValue
		{
			// Reads through Value, so getting the literal also triggers the deferred parse.
			get => ToString();
			// Only stores the text; nothing is parsed here.
			private set => this._parseFrom = value;
		}

		[DataMember(Name = "Value"), DataText("value", DataSetType.Content)]
		public string StringValue
		{
			// Round-trips through the binary form, so the text carries the code as well as the
			// value and needs no separate type field.
			get => ToParsableString(null);
			set => ParseInternal(value);
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// DateTime and DateTimeOffset both map to DateTime. Utf16String is never returned here, so
		/// that code only comes from a byte form.
		/// </summary>
		public static IdentifierType GetIdentifierCode(object value)
		{
			// A null value is reported as Empty, not Unknown; the Value setter relies on this to
			// accept null.
			if (value == null) return IdentifierType.Empty;
			if (value is string)
				return IdentifierType.String;
			if (value is char)
				return IdentifierType.Char;
			if (value is bool)
				return IdentifierType.Boolean;
			if (value is byte)
				return IdentifierType.Byte;
			if (value is short)
				return IdentifierType.Int16;
			if (value is int)
				return IdentifierType.Int32;
			if (value is long)
				return IdentifierType.Int64;
			if (value is decimal)
				return IdentifierType.Decimal;
			if (value is DateTime || value is DateTimeOffset)
				return IdentifierType.DateTime;
			if (value is ushort)
				return IdentifierType.UInt16;
			if (value is uint)
				return IdentifierType.UInt32;
			if (value is ulong)
				return IdentifierType.UInt64;
			if (value is sbyte)
				return IdentifierType.SByte;
			if (value is float)
				return IdentifierType.Single;
			if (value is double)
				return IdentifierType.Double;

			// The remaining supported types are matched by exact type, not with is.
			var t = value.GetType();

			if (t == OpenIdentifier._allowed[0])
				return IdentifierType.Guid;
			if (t == OpenIdentifier._allowed[1])
				return IdentifierType.Binary;
			if (t == OpenIdentifier._allowed[2])
				return IdentifierType.TimeSpan;
			if (t == OpenIdentifier._allowed[3])
				return IdentifierType.PaddedInteger;
			if (t == OpenIdentifier._allowed[4])
				return IdentifierType.ShardIdentifier;
			return IdentifierType.Unknown;
		}

		/// <summary>
		/// Mirrors the object overload check for check, but tests a Type instead of an instance.
		/// The two must be changed together.
		/// </summary>
		public static IdentifierType GetIdentifierCode(Type value)
		{
			if (value == null) return IdentifierType.Empty;
			if (value == typeof(string))
				return IdentifierType.String;
			if (value == typeof(char))
				return IdentifierType.Char;
			if (value == typeof(bool))
				return IdentifierType.Boolean;
			if (value == typeof(byte))
				return IdentifierType.Byte;
			if (value == typeof(short))
				return IdentifierType.Int16;
			if (value == typeof(int))
				return IdentifierType.Int32;
			if (value == typeof(long))
				return IdentifierType.Int64;
			if (value == typeof(decimal))
				return IdentifierType.Decimal;
			if (value == typeof(DateTime) || value == typeof(DateTimeOffset))
				return IdentifierType.DateTime;
			if (value == typeof(ushort))
				return IdentifierType.UInt16;
			if (value == typeof(uint))
				return IdentifierType.UInt32;
			if (value == typeof(ulong))
				return IdentifierType.UInt64;
			if (value == typeof(sbyte))
				return IdentifierType.SByte;
			if (value == typeof(float))
				return IdentifierType.Single;
			if (value == typeof(double))
				return IdentifierType.Double;

			// As in the object overload, only an exact match counts here.
			var t = value;

			if (t == OpenIdentifier._allowed[0])
				return IdentifierType.Guid;
			if (t == OpenIdentifier._allowed[1])
				return IdentifierType.Binary;
			if (t == OpenIdentifier._allowed[2])
				return IdentifierType.TimeSpan;
			if (t == OpenIdentifier._allowed[3])
				return IdentifierType.PaddedInteger;
			if (t == OpenIdentifier._allowed[4])
				return IdentifierType.ShardIdentifier;
			return IdentifierType.Unknown;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Gets the value, converting to the provided type if supported.
		/// </summary>
		public T Get<T>()
		{
			return (T)Cast(typeof(T));
		}

		/// <summary>
		/// Gets the value, converting to the provided type if supported.
		/// </summary>
		public object Cast(Type resultType)
		{
			var value = this.Value;

			// Calls GetType on the value, so Value must not be null here. A value of exactly the
			// requested type is returned without conversion; anything else goes to
			// DynamicCast.OpenCast.
			if (value.GetType() == resultType) return value;

			return DynamicCast.OpenCast(value, resultType);
		}

		public byte[] ToByteArray()
		{
			byte[] bytes = null;
			// Set only for cases whose reader below pads the payload back to full width with
			// PadTo. Single, Double and Char are read at full width and so must never be trimmed.
			bool padding = false;

			switch (Code.Value)
			{
				case IdentifierType.Binary:
					bytes = (byte[])Value;
					break;
				case IdentifierType.Boolean:
					bytes = BitConverter.GetBytes((bool)Value);
					padding = true;
					break;
				case IdentifierType.SByte:
					// Stored as its two's-complement byte: -1 becomes 0xFF, and the reader casts
					// it back to sbyte.
					bytes = new byte[] { (byte)(sbyte)Value };
					padding = true;
					break;
				case IdentifierType.Byte:
					bytes = BitConverter.GetBytes((byte)Value);
					padding = true;
					break;
				case IdentifierType.Int16:
					bytes = BitConverter.GetBytes((short)Value);
					padding = true;
					break;
				case IdentifierType.Int32:
					bytes = BitConverter.GetBytes((int)Value);
					padding = true;
					break;
				case IdentifierType.Int64:
					bytes = BitConverter.GetBytes((long)Value);
					padding = true;
					break;
				case IdentifierType.UInt16:
					bytes = BitConverter.GetBytes((ushort)Value);
					padding = true;
					break;
				case IdentifierType.UInt32:
					bytes = BitConverter.GetBytes((uint)Value);
					padding = true;
					break;
				case IdentifierType.UInt64:
					bytes = BitConverter.GetBytes((ulong)Value);
					padding = true;
					break;
				case IdentifierType.Single:
					bytes = BitConverter.GetBytes((float)Value);
					break;
				case IdentifierType.Double:
					bytes = BitConverter.GetBytes((double)Value);
					break;
				case IdentifierType.Decimal:
					// Read back with DecimalPrimitive.ToDecimal, without padding.
					bytes = DecimalPrimitive.GetBytes((decimal)Value);
					break;
				case IdentifierType.DateTime:
					// A DateTimeOffset keeps its UTC instant, and reads back as a UTC DateTime.
					bytes = BitConverter.GetBytes((Value is DateTimeOffset offset ? offset.UtcDateTime : ((DateTime)Value).ToUniversalTime()).ToBinary());
					padding = true;
					break;
				case IdentifierType.Empty:
					// The result is then just the code byte; the reader leaves _value null for
					// this code.
					bytes = new byte[0];
					break;
				case IdentifierType.TimeSpan:
					bytes = BitConverter.GetBytes(((TimeSpan)Value).Ticks);
					padding = true;
					break;
				case IdentifierType.Char:
					bytes = BitConverter.GetBytes((char)Value);
					break;
				case IdentifierType.String:
					// Utf16String is only reached for a value restored from bytes with that code,
					// because the Value setter always chooses String for text.
					bytes = Encoding.UTF8.GetBytes((string)Value);
					break;
				case IdentifierType.Utf16String:
					bytes = Encoding.Unicode.GetBytes((string)Value);
					break;
				case IdentifierType.Guid:
					bytes = ((Guid)Value).ToByteArray();
					break;
				case IdentifierType.ShardIdentifier:
					// Only the 64-bit FullIdentifier is written. The reader rebuilds the
					// ShardIdentifier from that number.
					bytes = BitConverter.GetBytes(((ShardIdentifier)Value).FullIdentifier);
					padding = true;
					break;
				case IdentifierType.PaddedInteger:
					bytes = ((PaddedInteger)Value).ToByteArray();
					break;
			}

			// Counts zero bytes at the end of the payload. For an Int32 300 on a little-endian
			// machine, GetBytes gives 2C 01 00 00; shrink becomes 2 and the output is [code, 2C,
			// 01]. An Int32 0 shrinks to nothing and leaves only the code byte.
			int shrink = 0;
			if (padding)
			{
				// determine if we can save some space by getting rid of the padding.
				for (int i = bytes.Length - 1; i >= 0; i--)
				{
					if (bytes[i] != 0)
						break;

					shrink++;
				}
			}

			// The extra byte holds the code as a signed byte, so Empty (-1) is written as 255.
			var outBytes = new byte[bytes.Length - shrink + 1];
			outBytes[0] = (byte)(sbyte)Code.Value;
			Array.Copy(bytes, 0, outBytes, 1, bytes.Length - shrink);
			return outBytes;
		}

		#region Parsing

		public static OpenIdentifier FromByteArray(byte[] value)
		{
			if (value == null) return null;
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

			// The sbyte cast undoes the write side, so 255 reads back as -1 (Empty). Code comes
			// from this byte, not from the decoded value, which is how Utf16String survives a
			// round trip.
			this.Code = (IdentifierType)(sbyte)bytes[0];

			// Zero-length when only the code byte was present. PadTo turns that into zeros, so
			// trimmed values such as 0 or false come back correctly.
			var valBytes = new byte[bytes.Length - 1];
			Array.Copy(bytes, 1, valBytes, 0, valBytes.Length);

			switch (Code.Value)
			{
				case IdentifierType.Binary:
					// The decoded value is written to _value directly, bypassing the setter, so
					// Code is not recalculated from the value's type.
					_value = valBytes;
					break;
				case IdentifierType.Boolean:
					_value = BitConverter.ToBoolean(PadTo(valBytes, 1), 0);
					break;
				case IdentifierType.SByte:
					_value = (sbyte)PadTo(valBytes, 1)[0];
					break;
				case IdentifierType.Byte:
					_value = PadTo(valBytes, 1)[0];
					break;
				case IdentifierType.Int16:
					_value = BitConverter.ToInt16(PadTo(valBytes, 2), 0);
					break;
				case IdentifierType.Int32:
					_value = BitConverter.ToInt32(PadTo(valBytes, 4), 0);
					break;
				case IdentifierType.Int64:
					_value = BitConverter.ToInt64(PadTo(valBytes, 8), 0);
					break;
				case IdentifierType.UInt16:
					_value = BitConverter.ToUInt16(PadTo(valBytes, 2), 0);
					break;
				case IdentifierType.UInt32:
					_value = BitConverter.ToUInt32(PadTo(valBytes, 4), 0);
					break;
				case IdentifierType.UInt64:
					_value = BitConverter.ToUInt64(PadTo(valBytes, 8), 0);
					break;
				case IdentifierType.Single:
					// Read without PadTo, because ToByteArray never trims Single, Double or Char
					// payloads.
					_value = BitConverter.ToSingle(valBytes, 0);
					break;
				case IdentifierType.Double:
					_value = BitConverter.ToDouble(valBytes, 0);
					break;
				case IdentifierType.Decimal:
					_value = DecimalPrimitive.ToDecimal(valBytes);
					break;
				case IdentifierType.DateTime:
					// The stored binary comes from a UTC DateTime, so the result carries UTC kind.
					_value = DateTime.FromBinary(BitConverter.ToInt64(PadTo(valBytes, 8), 0));
					break;
				case IdentifierType.TimeSpan:
					_value = TimeSpan.FromTicks(BitConverter.ToInt64(PadTo(valBytes, 8), 0));
					break;
				case IdentifierType.Char:
					// A code with no case here, such as Empty or Unknown, leaves _value null.
					_value = BitConverter.ToChar(valBytes, 0);
					break;
				case IdentifierType.String:
					_value = Encoding.UTF8.GetString(valBytes, 0, valBytes.Length);
					break;
				case IdentifierType.Utf16String:
					_value = Encoding.Unicode.GetString(valBytes, 0, valBytes.Length);
					break;
				case IdentifierType.Guid:
					_value = new Guid(valBytes);
					break;
				case IdentifierType.ShardIdentifier:
					_value = new ShardIdentifier(BitConverter.ToInt64(PadTo(valBytes, 8), 0));
					break;
				case IdentifierType.PaddedInteger:
					_value = new PaddedInteger(valBytes);
					break;
			}
		}

		/// <summary>
		/// Right-fills with zero bytes, undoing the trimming in ToByteArray on little-endian
		/// layouts. An input of exactly the right length is returned as the same array. An input
		/// longer than length makes Array.Copy throw ArgumentException.
		/// </summary>
		private static byte[] PadTo(byte[] value, int length)
		{
			if (value.Length == length) return value;

			var values = new byte[length];
			Array.Copy(value, 0, values, 0, value.Length);
			return values;
		}

		public override string ToString()
		{
			var value = this.Value;
			// An empty identifier gives null, not an empty string.
			if (value == null) return null;

			return value.ToString();
		}

		/// <summary>
		/// The format argument is ignored; the output is always the base64url form of ToByteArray.
		/// </summary>
		public string ToParsableString(string format) => Utility.ToBase64Url(ToByteArray());

		private void ParseInternal(string value)
		{
			// Null or whitespace-only text becomes an empty String identifier instead of failing.
			// Setting Value also reassigns Code to String.
			if (string.IsNullOrWhiteSpace(value))
			{
				Code = IdentifierType.String;
				Value = string.Empty;
				return;
			}

			// value is a base64 url string
			var valueBytes = Utility.FromBase64Url(value);

			// validate string
			DeserializeInternal(valueBytes);
		}

		/// <summary>
		/// Null text gives a null identifier. Empty text gives an empty String identifier through
		/// ParseInternal, and undecodable text throws from the decode or from DeserializeInternal.
		/// </summary>
		public static OpenIdentifier Parse(string value)
		{
			if (value == null) return null;

			var oid = new OpenIdentifier();
			oid.ParseInternal(value);
			return oid;
		}

		/// <summary>
		/// The provider is ignored; the text is always read as base64url.
		/// </summary>
		public static OpenIdentifier Parse(string value, IFormatProvider provider)
		{
			return Parse(value);
		}

		public static OpenIdentifier Parse(IdentifierType code, string value)
		{
			if (!OpenIdentifier.TryParse(code, value, out OpenIdentifier result))
				throw new FormatException(string.Format("Unable to parse {0} from the provided value.", code.ToString()));
			return result;
		}

		/// <summary>
		/// Reads plain text, not the base64url form, for the code given. Numbers use the current
		/// culture through the standard TryParse methods. Codes without a branch here (Decimal,
		/// DateTime, Empty, Unknown), and text that does not fit the code, give false with a null
		/// result. Any exception thrown inside is also turned into false.
		/// </summary>
		public static bool TryParse(IdentifierType code, string value, out OpenIdentifier result)
		{
			try
			{
				if (code == IdentifierType.String || code == IdentifierType.Utf16String)
				{
					// Goes through the implicit string operator, so the result's Code is String
					// even when Utf16String was asked for. A null value gives an Empty identifier,
					// not a failure.
					result = value;
					return true;
				}
				else if (code == IdentifierType.Int64 && long.TryParse(value, out long l))
				{
					result = l;
					return true;
				}
				else if (code == IdentifierType.Int32 && int.TryParse(value, out int i))
				{
					result = i;
					return true;
				}
				else if (code == IdentifierType.Guid && Guid.TryParse(value, out Guid guid))
				{
					result = guid;
					return true;
				}
				else if (code == IdentifierType.ShardIdentifier && ShardIdentifier.TryParse(value, out ShardIdentifier shid))
				{
					result = shid;
					return true;
				}
				else if (code == IdentifierType.Byte && byte.TryParse(value, out byte bt))
				{
					result = bt;
					return true;
				}
				else if (code == IdentifierType.Int16 && short.TryParse(value, out short s))
				{
					result = s;
					return true;
				}
				else if (code == IdentifierType.UInt16 && ushort.TryParse(value, out ushort us))
				{
					result = us;
					return true;
				}
				else if (code == IdentifierType.UInt32 && uint.TryParse(value, out uint ui))
				{
					result = ui;
					return true;
				}
				else if (code == IdentifierType.UInt64 && ulong.TryParse(value, out ulong ul))
				{
					result = ul;
					return true;
				}
				else if (code == IdentifierType.Single && float.TryParse(value, out float f))
				{
					result = f;
					return true;
				}
				else if (code == IdentifierType.Double && double.TryParse(value, out double d))
				{
					result = d;
					return true;
				}
				else if (code == IdentifierType.SByte && sbyte.TryParse(value, out sbyte sb))
				{
					result = sb;
					return true;
				}
				else if (code == IdentifierType.TimeSpan && TimeSpan.TryParse(value, out TimeSpan ts))
				{
					result = ts;
					return true;
				}
				else if (code == IdentifierType.Char && value.Length == 1)
				{
					result = value[0];
					return true;
				}
				else if (code == IdentifierType.Binary)
				{
					try
					{
						// Uses FromBase64Mixed here, not the base64url decoder used for
						// StringValue. A decode error is caught locally and returns false.
						var vs = Utility.FromBase64Mixed(value);
						result = vs;
						return true;
					}
					catch
					{
						result = null;
						return false;
					}
				}
				else if (code == IdentifierType.Boolean && BoolPrimitive.TryParseExtended(value, out bool b))
				{
					result = b;
					return true;
				}
				else if (code == IdentifierType.PaddedInteger && PaddedInteger.TryParse(value, out PaddedInteger pi))
				{
					result = pi;
					return true;
				}
			}
			catch
			{
				result = null;
				return false;
			}
			result = null;
			return false;
		}

		#endregion

		#region Operators

		/// <summary>
		/// Each implicit operator wraps its argument through the object constructor, so Code always
		/// follows the argument's runtime type. A null array or null string gives an Empty
		/// identifier.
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

		public static implicit operator OpenIdentifier(decimal right) => new OpenIdentifier(right);

		public static implicit operator OpenIdentifier(Guid right) => new OpenIdentifier(right);

		public static implicit operator OpenIdentifier(DateTime right)
		{
			return new OpenIdentifier(right);
		}

		/// <summary>
		/// Stored as a DateTimeOffset under the DateTime code; ToByteArray later converts it to its
		/// UTC DateTime.
		/// </summary>
		public static implicit operator OpenIdentifier(DateTimeOffset right)
		{
			return new OpenIdentifier(right);
		}

		public static implicit operator OpenIdentifier(TimeSpan right)
		{
			return new OpenIdentifier(right);
		}

		public static implicit operator OpenIdentifier(ShardIdentifier right)
		{
			return new OpenIdentifier(right);
		}

		public static implicit operator OpenIdentifier(PaddedInteger right)
		{
			return new OpenIdentifier(right);
		}

		/// <summary>
		/// Targets that can be null (byte[], string, PaddedInteger) map a null identifier to null.
		/// The value-type operators below throw InvalidCastException instead. Every operator
		/// converts through Get, so a stored value of another type is passed to DynamicCast.
		/// </summary>
		public static explicit operator byte[] (OpenIdentifier right)
		{
			if (right == null) return null;
			return right.Get<byte[]>();
		}

		public static explicit operator string(OpenIdentifier right)
		{
			if (right == null) return null;
			return right.Get<string>();
		}

		public static explicit operator char(OpenIdentifier right)
		{
			if (right == null) throw new InvalidCastException();
			return right.Get<char>();
		}

		public static explicit operator bool(OpenIdentifier right)
		{
			if (right == null) throw new InvalidCastException();
			return right.Get<bool>();
		}

		public static explicit operator byte(OpenIdentifier right)
		{
			if (right == null) throw new InvalidCastException();
			return right.Get<byte>();
		}

		public static explicit operator sbyte(OpenIdentifier right)
		{
			if (right == null) throw new InvalidCastException();
			return right.Get<sbyte>();
		}

		public static explicit operator short(OpenIdentifier right)
		{
			if (right == null) throw new InvalidCastException();
			return right.Get<short>();
		}

		public static explicit operator int(OpenIdentifier right)
		{
			if (right == null) throw new InvalidCastException();
			return right.Get<int>();
		}

		public static explicit operator long(OpenIdentifier right)
		{
			if (right == null) throw new InvalidCastException();
			return right.Get<long>();
		}

		public static explicit operator ushort(OpenIdentifier right)
		{
			if (right == null) throw new InvalidCastException();
			return right.Get<ushort>();
		}

		public static explicit operator uint(OpenIdentifier right)
		{
			if (right == null) throw new InvalidCastException();
			return right.Get<uint>();
		}

		public static explicit operator ulong(OpenIdentifier right)
		{
			if (right == null) throw new InvalidCastException();
			return right.Get<ulong>();
		}

		public static explicit operator float(OpenIdentifier right)
		{
			if (right == null) throw new InvalidCastException();
			return right.Get<float>();
		}

		public static explicit operator double(OpenIdentifier right)
		{
			if (right == null) throw new InvalidCastException();
			return right.Get<double>();
		}

		public static explicit operator decimal(OpenIdentifier right)
		{
			if (right == null) throw new InvalidCastException();
			return right.Get<decimal>();
		}

		public static explicit operator Guid(OpenIdentifier right)
		{
			if (right == null) throw new InvalidCastException();
			return right.Get<Guid>();
		}

		public static explicit operator DateTime(OpenIdentifier right)
		{
			if (right == null) throw new InvalidCastException();
			return right.Get<DateTime>();
		}

		public static explicit operator DateTimeOffset(OpenIdentifier right)
		{
			if (right == null) throw new InvalidCastException();
			return right.Get<DateTimeOffset>();
		}

		public static explicit operator TimeSpan(OpenIdentifier right)
		{
			if (right == null) throw new InvalidCastException();
			return right.Get<TimeSpan>();
		}

		public static explicit operator ShardIdentifier(OpenIdentifier right)
		{
			if (right == null) throw new InvalidCastException();
			return right.Get<ShardIdentifier>();
		}

		public static explicit operator PaddedInteger(OpenIdentifier right)
		{
			if (right == null) return null;
			return right.Get<PaddedInteger>();
		}

		/// <summary>
		/// Compares the unwrapped values with the stored object's own Equals, which for boxed
		/// numbers also requires the same type. An Int32 5 does not equal an Int64 5, and two
		/// separate byte arrays compare by reference. A non-identifier argument is compared with
		/// the raw value, so an identifier holding 5 equals a boxed 5. With no value, only a null
		/// argument is equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			var lvalue = this.Value;

			if (lvalue == null)
				return obj == null;

			if (obj == null)
				return false;

			// Try to normalize OpenIdentifiers
			if (obj is OpenIdentifier other)
				return lvalue.Equals(other.Value);

			return lvalue.Equals(obj);
		}

		public static bool operator ==(OpenIdentifier item, OpenIdentifier check)
		{
			// Casting to object avoids calling this operator again when checking for null.
			if ((object)item == null) return (object)check == null;
			return item.Equals(check);
		}

		public static bool operator !=(OpenIdentifier item, OpenIdentifier check)
		{
			if ((object)item == null) return (object)check != null;
			return !item.Equals(check);
		}

		#endregion

		#region Comparison

		public int CompareTo(OpenIdentifier value)
		{
			int result = 0;
			// Turns an incomparable pair into InvalidOperationException. The relational operators
			// below use TryCompare instead and return false.
			if (!TryCompare(value, out result))
				throw new InvalidOperationException("The provided value does not have a type that is comparable with the instance.");

			return result;
		}

		public static int Compare(OpenIdentifier left, OpenIdentifier right)
		{
			// A null identifier sorts before any non-null one and equals only null.
			if (left == null)
			{
				if (right == null)
					return 0;
				return -1;
			}

			return left.CompareTo(right);
		}

		public static bool TryCompare(OpenIdentifier left, OpenIdentifier right, out int result)
		{
			result = 0;
			if (left == null)
			{
				result = right == null ? 0 : -1;
				return true;
			}
			return left.TryCompare(right, out result);
		}

		/// <summary>
		/// Compares the identifer to another object, if possible.
		/// </summary>
		/// <returns>The compare.</returns>
		/// <param name="value">Value.</param>
		public bool TryCompare(OpenIdentifier value, out int result)
		{
			// Sorts a missing value first. When both sides have a value, the other side is
			// converted to this instance's type through Get. For example, Int32 5 against Int64 7
			// compares 5 with 7 as int. A failed conversion, or a code with no case below
			// (Decimal, DateTime, Empty), gives false.
			var left = this.Value;
			result = 0;

			if (value == null || value.Value == null)
			{
				result = left == null ? 0 : 1;
				return true;
			}

			if (left == null)
			{
				result = value.Value == null ? 0 : -1;
				return true;
			}

			try
			{
				// we want to see if we can have them both in the same type.
				switch (Code.Value)
				{
					case IdentifierType.Binary:
						// Byte arrays are ordered byte by byte, not by reference.
						result = CompareBytes((byte[])left, value.Get<byte[]>());
						return true;
					case IdentifierType.Boolean: // not useful for order.
						result = ((bool)left).CompareTo(value.Get<bool>());
						return true;
					case IdentifierType.SByte:
						result = ((sbyte)left).CompareTo(value.Get<sbyte>());
						return true;
					case IdentifierType.Byte:
						result = ((byte)left).CompareTo(value.Get<byte>());
						return true;
					case IdentifierType.Int16:
						result = ((short)left).CompareTo(value.Get<short>());
						return true;
					case IdentifierType.Int32:
						result = ((int)left).CompareTo(value.Get<int>());
						return true;
					case IdentifierType.Int64:
						result = ((long)left).CompareTo(value.Get<long>());
						return true;
					case IdentifierType.UInt16:
						result = ((ushort)left).CompareTo(value.Get<ushort>());
						return true;
					case IdentifierType.UInt32:
						result = ((uint)left).CompareTo(value.Get<uint>());
						return true;
					case IdentifierType.UInt64:
						result = ((ulong)left).CompareTo(value.Get<ulong>());
						return true;
					case IdentifierType.Single:
						result = ((float)left).CompareTo(value.Get<float>());
						return true;
					case IdentifierType.Double:
						result = ((double)left).CompareTo(value.Get<double>());
						return true;
					case IdentifierType.TimeSpan:
						result = ((TimeSpan)left).CompareTo(value.Get<TimeSpan>());
						return true;
					case IdentifierType.Char:
						result = ((char)left).CompareTo(value.Get<char>());
						return true;
					case IdentifierType.String:
						// Ordinary culture-aware string comparison, the same for both string
						// codes.
						result = string.Compare((string)left, value.Get<string>());
						return true;
					case IdentifierType.Utf16String:
						result = string.Compare((string)left, value.Get<string>());
						return true;
					case IdentifierType.Guid:
						result = ((Guid)left).CompareTo(value.Get<Guid>());
						return true;
					case IdentifierType.ShardIdentifier:
						result = ((ShardIdentifier)left).CompareTo(value.Get<ShardIdentifier>());
						return true;
					case IdentifierType.PaddedInteger:
						result = ((PaddedInteger)left).CompareTo(value.Get<PaddedInteger>());
						return true;
				}
			}
			catch
			{
				return false;
			}

			return false;
		}

		private int CompareBytes(byte[] left, byte[] right)
		{
			int result = 0;
			// Compares up to the shorter length, then lets the shorter array sort first: {1,2}
			// against {1,2,0} gives -1.
			int l = left.Length < right.Length ? left.Length : right.Length;

			for (int i = 0; i < l; i++)
			{
				result = left[i].CompareTo(right[i]);
				if (result != 0)
					break;
			}
			if (result == 0)
				result = left.Length.CompareTo(right.Length);
			return result;
		}

		// Binary comparison operators
		public static bool operator <(OpenIdentifier left, OpenIdentifier right)
		{
			// When the pair cannot be compared, each relational operator returns false, so a < b
			// and a >= b can both be false.
			int i;
			if (!TryCompare(left, right, out i))
				return false;
			return i < 0;
		}

		public static bool operator <=(OpenIdentifier left, OpenIdentifier right)
		{
			int i;
			if (!TryCompare(left, right, out i))
				return false;
			return i <= 0;
		}

		public static bool operator >(OpenIdentifier left, OpenIdentifier right)
		{
			int i;
			if (!TryCompare(left, right, out i))
				return false;
			return i > 0;
		}

		public static bool operator >=(OpenIdentifier left, OpenIdentifier right)
		{
			int i;
			if (!TryCompare(left, right, out i))
				return false;
			return i >= 0;
		}

		#endregion

		#region Values

		/// <summary>
		/// True for the eight integral codes, signed and unsigned. Decimal, Single and Double are
		/// excluded.
		/// </summary>
		public static bool IsInteger(IdentifierType type)
		{
			return type == IdentifierType.Byte ||
				   type == IdentifierType.Int16 ||
				   type == IdentifierType.Int32 ||
				   type == IdentifierType.Int64 ||
				   type == IdentifierType.SByte ||
				   type == IdentifierType.UInt16 ||
				   type == IdentifierType.UInt32 ||
				   type == IdentifierType.UInt64;
		}

		public static bool IsNumeric(IdentifierType type)
		{
			// IsInteger's set plus Single and Double. Decimal and every other code, including
			// Binary and Boolean, give false.
			switch (type)
			{
				case IdentifierType.Binary:
					return false;
				case IdentifierType.Boolean:
					return false;
				case IdentifierType.SByte:
				case IdentifierType.Byte:
				case IdentifierType.Int16:
				case IdentifierType.Int32:
				case IdentifierType.Int64:
				case IdentifierType.UInt16:
				case IdentifierType.UInt32:
				case IdentifierType.UInt64:
				case IdentifierType.Single:
				case IdentifierType.Double:
					return true;
			}
			return false;
		}

		#endregion

		#endregion
	}
}
