/*
 * Packs a 24-bit shard number and a 40-bit identifier into one long. The text form writes the
 * shard as up to three dash-separated bytes in front of the identifier. TryParseInternal reverses
 * the Value getter and backs the string constructor, Parse, TryParse and the Value setter.
 * Equality, hashing and ordering all use the raw long.
 */
using System;
using System.Runtime.Serialization;

using Enterprise.Serialization;

namespace Enterprise
{
    [PrimaryKey(DataValue.LocalKey)]
    [DataContract(Name = "ShardIdentifier", Namespace = "urn:enterprise")]
    public struct ShardIdentifier : IParsableString, IComparable<ShardIdentifier>
    {
        /// <summary>
        /// Mask for the low 40 bits (2^40 − 1), which hold the identifier.
        /// </summary>
        public const long MaxIdentifierValue = 1099511627775;
        /// <summary>
        /// Bitwise complement of MaxIdentifierValue; it keeps bits 40 and up, which hold the shard.
        /// </summary>
        private const long FullShardReservation = -1099511627776;

        private long _id;

        public static ShardIdentifier Zero
        {
            get { return default(ShardIdentifier); }
        }

        public ShardIdentifier(long value)
        {
            _id = value;
        }

        public ShardIdentifier(string value)
        {
            if (!TryParseInternal(value, out _id))
                throw new FormatException(SystemErrors.InvalidHostIdentifier);
        }

        [LocalKey]
        [DataMember(Name = "Value")]
        [DataAttribute("full", DataSetType.All)]
        public long FullIdentifier
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Exposes the formatted text to serialized readers. The empty setter discards it on the
        /// way in, so FullIdentifier ("Value") carries the data.
        /// </summary>
        [DataMember(Name = "Formatted")]
        private string WcfFormattedValue
        {
            get { return Value; }
            set { }
        }

        public uint Shard
        {
            // The shard is everything above bit 40.
            get { return (uint)(_id >> 40); }
            set
            {
                // Only the low 24 bits of the shard are kept; the identifier bits are preserved.
                uint s = value & 0x00ffffff;
                _id = (long)s << 40 | _id & MaxIdentifierValue;
            }
        }

        public long Identifier
        {
            get { return _id & MaxIdentifierValue; }
            // Replaces only the low 40 bits; larger values are masked down to them.
            set
            { _id = _id & FullShardReservation | value & MaxIdentifierValue; }
        }

        [FriendlyKey]
        [DataText("value", DataSetType.All)]
        public string Value
        {
            // Splits the shard into three bytes and drops trailing zero bytes. Shard 0x010203 with
            // id 42 prints "1-2-3-42", shard 0x010000 prints "1-42", and shard 0 prints just "42".
            get
            {
                uint shard = Shard;
                uint r = (shard >> 16) & 0x000000ff;
                uint l = (shard >> 8) & 0x000000ff;
                uint s = (shard) & 0x000000ff;
                if (s > 0)
                    return string.Format("{0}-{1}-{2}-{3}", r, l, s, Identifier);
                else if (l > 0)
                    return string.Format("{0}-{1}-{2}", r, l, Identifier);
                else if (r > 0)
                    return string.Format("{0}-{1}", r, Identifier);
                return Identifier.ToString();
            }
            set
            {
                if (!TryParseInternal(value, out _id))
                    throw new FormatException(SystemErrors.InvalidHostIdentifier);
            }
        }

        public override string ToString()
        {
            return this.Value;
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

        public static ShardIdentifier Parse(string value)
        {
            long v;
            if (!TryParseInternal(value, out v))
                throw new FormatException(SystemErrors.InvalidHostIdentifier);
            return v;
        }

        public static ShardIdentifier Parse(string value, IFormatProvider provider)
        {
            return Parse(value);
        }

        public static bool TryParse(string value, out ShardIdentifier result)
        {
            long v;
            if (TryParseInternal(value, out v))
            {
                result = (ShardIdentifier)v;
                return true;
            }
            else
            {
                result = ShardIdentifier.Zero;
                return false;
            }
        }

        /// <summary>
        /// Splits on '-' into up to four numbers, which are stored in data. Missing, empty or
        /// unparsable parts give false, with result left at 0.
        /// </summary>
        private static bool TryParseInternal(string value, out long result)
        {
            result = 0;
            if (String.IsNullOrEmpty(value))
                return false;
            long[] data = new long[4];
            int didx = 0;
            int bidx = 0;
            for (int idx = 0; idx < value.Length; idx++)
            {
                if (value[idx] == '-')
                {
                    // A fourth dash would need a fifth part, so it fails.
                    if (didx + 1 >= data.Length)
                        return false;
                    string tok = value.Substring(bidx, idx - bidx);
                    bidx = idx + 1;
                    long temp = 0;
                    // Empty tokens fail, so leading, trailing or doubled dashes are rejected.
                    if (!long.TryParse(tok, out temp) || tok.Length == 0)
                        return false;
                    data[didx++] = temp;
                }
            }
            if (didx >= data.Length)
                return false;
            string last = value.Substring(bidx, value.Length - bidx);
            long lastValue = 0;
            if (!long.TryParse(last, out lastValue) || last.Length == 0)
                return false;
            data[didx] = lastValue;
            ShardIdentifier sh = new ShardIdentifier();
            // A lone number is taken as the raw long, shard bits included: "5" is 5.
            if (didx == 0)
                sh.FullIdentifier = data[0];
            else
            {
                // The first part fills shard bits 16–23, the next 8–15, then 0–7. For example
                // "1-42" gives shard 0x010000, which the Value getter prints back as "1-42".
                int shift = 16;
                for (int idx = 0; idx < didx; idx++)
                {
                    // Each shard part must fit in a byte.
                    if (data[idx] > byte.MaxValue || data[idx] < 0)
                        return false;
                    sh.Shard |= (uint)(byte)data[idx] << shift;
                    shift -= 8;
                }
                // The last part is the identifier, masked to 40 bits by its setter.
                sh.Identifier = data[didx];
            }
            result = sh.FullIdentifier;
            return true;
        }

        public string ToParsableString(string format)
        {
            return ToString();
        }

        /// <summary>
        /// Each GetSeed method returns the given shard with identifier zero.
        /// </summary>
        public static ShardIdentifier GetSeed(uint shard)
        {
            return new ShardIdentifier { Shard = shard };
        }

        public static ShardIdentifier GetSeed(byte a, byte b, byte c)
        {
            return new ShardIdentifier { Shard = (uint)a << 16 | (uint)b << 8 | (uint)c };
        }

        /// <summary>
        /// The region fills the top byte of the 24-bit shard and the locale fills the low 16 bits.
        /// </summary>
        public static ShardIdentifier GetSeedForRegion(byte region, ushort locale)
        {
            return new ShardIdentifier { Shard = (uint)((region & byte.MaxValue) << 16) | locale };
        }

        public static ShardIdentifier GetSeedForLargeRegion(ushort region, byte locale)
        {
            // The region fills the top 16 bits of the shard and the locale fills the low byte.
            return new ShardIdentifier { Shard = (uint)region << 8 | locale };
        }

        public static ShardIdentifier GetSeedForMonth(DateTime date, byte locale = 0)
        {
            // Counts months so that month 1 of year 1 is 1, and uses that count as the large
            // region.
            return GetSeedForLargeRegion((ushort)((date.Year - 1) * 12 + date.Month), locale);
        }

        /// <summary>
        /// Integer conversions set the raw long, so a small number has shard 0.
        /// </summary>
        public static implicit operator ShardIdentifier(byte right)
        {
            return new ShardIdentifier { FullIdentifier = right };
        }
        public static implicit operator ShardIdentifier(short right)
        {
            return new ShardIdentifier { FullIdentifier = right };
        }
        public static implicit operator ShardIdentifier(int right)
        {
            return new ShardIdentifier { FullIdentifier = right };
        }
        public static implicit operator ShardIdentifier(long right)
        {
            return new ShardIdentifier { FullIdentifier = right };
        }
        public static implicit operator ShardIdentifier(string right)
        {
            return ShardIdentifier.Parse(right);
        }
        public static explicit operator long(ShardIdentifier right)
        {
            return right.FullIdentifier;
        }
        public static explicit operator string(ShardIdentifier right)
        {
            return right.ToString();
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            // Integer types compare against the raw long, while strings are parsed, so "1-42"
            // equals the matching identifier.
            if (obj is long || obj is int || obj is short || obj is byte || obj is sbyte || obj is uint || obj is ushort)
                return Convert.ToInt64(obj) == _id;
            if (obj is string)
            {
                long value = 0;
                return TryParseInternal(obj.ToString(), out value) && value == _id;
            }
            if (obj is ShardIdentifier)
                return ((ShardIdentifier)obj).FullIdentifier == _id;
            return false;
        }

        public static int CompareTo(ShardIdentifier item, ShardIdentifier check)
        {
            return item.FullIdentifier.CompareTo(check.FullIdentifier);
        }

        public static bool operator ==(ShardIdentifier item, ShardIdentifier check)
        {
            return (item.FullIdentifier == check.FullIdentifier);
        }

        public static bool operator !=(ShardIdentifier item, ShardIdentifier check)
        {
            return (item.FullIdentifier != check.FullIdentifier);
        }

        public int CompareTo(ShardIdentifier value)
        {
            return FullIdentifier.CompareTo(value.FullIdentifier);
        }
    }
}
