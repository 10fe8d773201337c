/*
 * Kinds of identifier value, each with an explicit number. The numbers are not contiguous, and
 * Unknown is 0, the enum's default value.
 */
namespace Foundation
{
    public enum IdentifierType
    {
        Unknown = 0,
        Binary = 1,
        Boolean = 3,
        Char = 4,
        SByte = 5,
        Byte = 6,
        Int16 = 7,
        UInt16 = 8,
        Int32 = 9,
        UInt32 = 10,
        Int64 = 11,
        UInt64 = 12,
        Single = 13,
        Double = 14,
        Decimal = 15,
        DateTime = 16,
        Utf16String = 18,
        String = 19,
        Guid = 32,
        IPAddress = 33,
        DateTimeOffset = 35,
        TimeSpan = 36,
        SecurityIdentifier = 48,
        PaddedInteger = 65,
        DistributedIdentifier = 66
    }
}
