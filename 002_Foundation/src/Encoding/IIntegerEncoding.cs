/*
 * Encodes each signed and unsigned integer width to a string and decodes it back. Each type has
 * two decoding shapes, a direct ToX form and a TryX form that returns a bool and puts the value in
 * an out parameter. Both shapes accept either the whole string or a startIndex and length
 * alongside it.
 */
using System;
using System.Text;

namespace Foundation.Encoding
{
    public interface IIntegerEncoding
    {
        /// <summary>
        /// Overloads are chosen by the argument's static type, so a plain literal such as 5 selects
        /// Encode(Int32) unless it is cast to another width.
        /// </summary>
        string Encode(byte value);
        string Encode(Int16 value);
        string Encode(Int32 value);
        string Encode(Int64 value);
        string Encode(UInt16 value);
        string Encode(UInt32 value);
        string Encode(UInt64 value);

        /// <summary>
        /// The three-argument forms take a startIndex and a length in addition to the string.
        /// </summary>
        byte ToByte(string value);
        byte ToByte(string value,int startIndex,int length);
        Int16 ToInt16(string value);
        Int16 ToInt16(string value,int startIndex,int length);
        Int32 ToInt32(string value);
        Int32 ToInt32(string value,int startIndex,int length);
        Int64 ToInt64(string value);
        Int64 ToInt64(string value,int startIndex,int length);
        UInt16 ToUInt16(string value);
        UInt16 ToUInt16(string value,int startIndex,int length);
        UInt32 ToUInt32(string value);
        UInt32 ToUInt32(string value,int startIndex,int length);
        UInt64 ToUInt64(string value);
        UInt64 ToUInt64(string value,int startIndex,int length);

        /// <summary>
        /// Try forms report success as a bool and deliver the decoded value through the out
        /// parameter, so callers can test input without relying on the direct form.
        /// </summary>
        bool TryByte(string value,out byte result);
        bool TryByte(string value,int startIndex,int length,out byte result);
        bool TryInt16(string value,out Int16 result);
        bool TryInt16(string value,int startIndex,int length,out Int16 result);
        bool TryInt32(string value,out Int32 result);
        bool TryInt32(string value,int startIndex,int length,out Int32 result);
        bool TryInt64(string value,out Int64 result);
        bool TryInt64(string value,int startIndex,int length,out Int64 result);
        bool TryUInt16(string value,out UInt16 result);
        bool TryUInt16(string value,int startIndex,int length,out UInt16 result);
        bool TryUInt32(string value,out UInt32 result);
        bool TryUInt32(string value,int startIndex,int length,out UInt32 result);
        bool TryUInt64(string value,out UInt64 result);
        bool TryUInt64(string value,int startIndex,int length,out UInt64 result);
    }
}
