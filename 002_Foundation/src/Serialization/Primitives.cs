/*
 * Converts primitive values to strings for serialization and reports whether the type is
 * supported. Null yields a null result with success. Enums and types with a TypeCode are handled
 * in a switch, and a few more framework types are matched against a fixed lookup array. Numbers
 * use DecimalPrimitive.DefaultCulture, while dates and times use the invariant culture with
 * ISO-style defaults. Unsupported types return false with a null result.
 */
using System;
using System.Globalization;
using System.Net;
using System.Security.Principal;
using Foundation.Encoding;
using Foundation.Reflection.Primitives;

namespace Foundation.Serialization
{
    public static class Primitives
    {
        public static bool TrySerialize(object graph, out string result)
        {
            return TrySerialize(graph, null, out result);
        }

        public static bool TrySerialize(object graph, string format, out string result)
        {
            if (graph == null)
            {
                result = null;
                return true;
            }

            var t = graph.GetType();

            if (t.IsEnum)
            {
                // With the default "f" format, an enum value is written by name, combined flags
                // become comma-separated names, and a value without a name becomes its number.
                result = Enum.Format(t, graph, string.IsNullOrEmpty(format) ? "f" : format);
                return true;
            }

            switch (Type.GetTypeCode(t))
            {
                case TypeCode.String:
                    result = (string) graph;
                    return true;
                case TypeCode.Boolean:
                    // Lowercased, so the output is "true" or "false" rather than "True" or
                    // "False".
                    result = ((bool) graph).ToString().ToLower();
                    return true;
                case TypeCode.Byte:
                    // A null or empty format gives the general numeric format; any other format
                    // string is passed through unchanged.
                    result = ((byte)graph).ToString(format, DecimalPrimitive.DefaultCulture);
                    return true;
                case TypeCode.Int16:
                    result = ((short) graph).ToString(format, DecimalPrimitive.DefaultCulture);
                    return true;
                case TypeCode.Int32:
                    result = ((int)graph).ToString(format, DecimalPrimitive.DefaultCulture);
                    return true;
                case TypeCode.Int64:
                    result = ((long) graph).ToString(format, DecimalPrimitive.DefaultCulture);
                    return true;
                case TypeCode.UInt16:
                    result = ((ushort) graph).ToString(format, DecimalPrimitive.DefaultCulture);
                    return true;
                case TypeCode.UInt32:
                    result = ((uint) graph).ToString(format, DecimalPrimitive.DefaultCulture);
                    return true;
                case TypeCode.UInt64:
                    result = ((ulong) graph).ToString(format, DecimalPrimitive.DefaultCulture);
                    return true;
                case TypeCode.SByte:
                    result = ((sbyte)graph).ToString(format, DecimalPrimitive.DefaultCulture);
                    return true;
                case TypeCode.Decimal:
                    result = ((decimal)graph).ToString(format, DecimalPrimitive.DefaultCulture);
                    return true;
                case TypeCode.Single:
                    result = ((float) graph).ToString(format, DecimalPrimitive.DefaultCulture);
                    return true;
                case TypeCode.Double:
                    result = ((double) graph).ToString(format, DecimalPrimitive.DefaultCulture);
                    return true;
                case TypeCode.DateTime:
                    result = FormatDateTime((DateTime) graph, format);
                    return true;
                case TypeCode.Char:
                    result = ((char) graph).ToString();
                    return true;
                case TypeCode.Empty:
                    result = null;
                    return true;
                default:
                    // Each check relies on the position of its type in _primatives, so the array
                    // order and these indexes must change together.
                    if (t == _primatives[0])
                    {
                        result = GetGuidFormat((Guid) graph, format);
                        return true;
                    }

                    if (t == _primatives[1])
                    {
                        // With a null format, TimeSpan uses its constant "c" form, such as
                        // 1.02:03:04.
                        result = ((TimeSpan) graph).ToString(format);
                        return true;
                    }

                    if (t == _primatives[2])
                    {
                        result = FormatDateTime((DateTimeOffset) graph, format);
                        return true;
                    }

                    if (t == _primatives[3])
                    {
                        // Byte arrays are written with URL-safe base64.
                        result = ((IByteArrayEncoding) Base64.Url).Encode((byte[]) graph);
                        return true;
                    }

                    if (t == _primatives[4])
                    {
                        result = ((IPAddress) graph).ToString();
                        return true;
                    }

                    if (t == _primatives[5])
                    {
                        result = ((SecurityIdentifier) graph).ToString();
                        return true;
                    }

                    result = null;
                    return false;
            }
        }

        /// <summary>
        /// Positions are fixed: 0 Guid, 1 TimeSpan, 2 DateTimeOffset, 3 byte[], 4 IPAddress, 5
        /// SecurityIdentifier.
        /// </summary>
        private static readonly Type[] _primatives = new[]
        {
            typeof(Guid),
            typeof(TimeSpan),
            typeof(DateTimeOffset),
            typeof(byte[]),
            typeof(IPAddress),
            typeof(SecurityIdentifier)
        };
 
        private static string FormatDateTime(DateTime value, string format)
        {
            format = GetDateFormat(value.Kind, value.TimeOfDay, format);
            return value.ToString(format, DateTimeFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Passing DateTimeKind.Local means a DateTimeOffset with no format always gets "o" and
        /// keeps its offset, never the date-only form.
        /// </summary>
        private static string FormatDateTime(DateTimeOffset value, string format)
        {
            format = GetDateFormat(DateTimeKind.Local, value.TimeOfDay, format);
            return value.ToString(format, DateTimeFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// An empty format gives the standard hyphenated form. "url64" and "base64", matched
        /// case-insensitively, encode the 16 bytes from ToByteArray; any other format goes to
        /// Guid.ToString.
        /// </summary>
        private static string GetGuidFormat(Guid instance, string format)
        {
            if (string.IsNullOrWhiteSpace(format))
                return instance.ToString();

            if (string.Compare(format, "url64", StringComparison.OrdinalIgnoreCase) == 0)
                return ((IByteArrayEncoding) Base64.Url).Encode(instance.ToByteArray());

            if (string.Compare(format, "base64", StringComparison.OrdinalIgnoreCase) == 0)
                return Convert.ToBase64String(instance.ToByteArray());

            return instance.ToString(format);
        }

        /// <summary>
        /// With no format, an Unspecified value at midnight becomes date-only "yyyy-MM-dd", while
        /// any other kind or time of day gets round-trip "o". The aliases "date" and "time" map to
        /// "yyyy-MM-dd" and the long-time pattern "T"; any other string is used as given.
        /// </summary>
        private static string GetDateFormat(DateTimeKind kind, TimeSpan time, string format)
        {
            if (string.IsNullOrWhiteSpace(format))
            {
                return kind == DateTimeKind.Unspecified && time == TimeSpan.Zero ? "yyyy-MM-dd" : "o";
            }

            if (format.Equals("date", StringComparison.OrdinalIgnoreCase))
                return "yyyy-MM-dd";
            if (format.Equals("time", StringComparison.OrdinalIgnoreCase))
                return "T";

            return format;
        }
    }
}
