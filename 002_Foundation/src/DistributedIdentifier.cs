using System;
using Foundation.Encoding;
using System.Text;
using Foundation.Serialization;

namespace Foundation
{
  /// <summary>
  /// Provides an identifier that can uniquely identify a data row across
  /// distributed data stores, with a high density representation and an
  /// optional sequence offset and redirect target.
  /// </summary>
  [DataObject("distributed_identifier", PrimitiveType = DataPrimitiveType.Value)]
  public sealed class DistributedIdentifier : IComparable<DistributedIdentifier>, IEquatable<DistributedIdentifier>,
    IFormattable
  {
    /// <summary>
    /// Thirty-two symbols: the index of each one is a 5-bit value. The low four bits carry a
    /// length, and bit 16 flags that more metadata follows. TryDecodeLength reverses this mapping.
    /// </summary>
    private static readonly char[] _characters = "abcdefghijklmnopqrstuvwxyzABCDEF".ToCharArray();
    /// <summary>
    /// This is 2^48 - 1. The sequence gets 48 of the 96 decimal bits, so any larger value would
    /// lose its upper bits.
    /// </summary>
    private static readonly ulong MaxNumericSequence = 281474976710655uL;

    /// <summary>
    /// The numeric position of the initial instance in the cluster.
    /// </summary>
    [DataProperty("node")]
    public uint Node { get; set; }

    /// <summary>
    /// The primary identifying sequence for this instance.
    /// </summary>
    [DataProperty("sequence")]
    public ulong Sequence { get; set; }

    /// <summary>
    /// The implicit sequence offset used for identifier grouping and sorting in
    /// single bursts where the node is fully consistent.
    /// </summary>
    [DataProperty("offset")]
    public ushort Offset { get; set; }

    /// <summary>
    /// The numeric identifier to which this identifier was merged and all
    /// related information should be queried.
    /// </summary>
    [DataProperty("redirect_to")]
    public uint? RedirectTo { get; set; }

    /// <summary>
    /// Encodes a distributed identifier into its native Int96 representation.
    /// </summary>
    /// <exception cref="ArgumentException">The sequence number has reached maximum size.</exception>
    public decimal ToDecimal()
    {
      return ToDecimal(Node, Sequence, Offset);
    }

    /// <summary>
    /// Calculates the numeric representation from the individual components.
    /// </summary>
    /// <param name="node">The initial instance node.</param>
    /// <param name="sequence">The primary sequence identifier.</param>
    /// <param name="offset">The offset appended to the sequence.</param>
    /// <exception cref="ArgumentException">The sequence number has reached maximum size.</exception>
    public static decimal ToDecimal(uint node, ulong sequence, ushort offset)
    {
      // Validate
      if (sequence > MaxNumericSequence)
      {
        throw new ArgumentException(
          string.Format(
            "The sequence of {0} cannot exceed {1} when being converted to a numeric representation.",
            sequence,
            MaxNumericSequence),
          "sequence");
      }

      // Break into INT32's (evenly divisible 12 bytes = 96 bits)
      var flags = node;
      // These are the upper 32 of the 48 sequence bits. They become the high word of the decimal.
      var mid = (int) ((sequence >> 16) & 4294967295);
      // This word holds the low 16 sequence bits above the 16-bit offset. For example, sequence
      // 0x10002 with offset 3 gives a high word of 1 and this word 0x00020003.
      var high = (int) (sequence & 65535) << 16 | offset;

      // Create the decimal
      return new decimal((int) flags, high, mid, false, 0);
    }

    /// <summary>
    /// Parses a decimal number representation (such as a 96 bit TSQL decimal) into a distributed identifier.
    /// </summary>
    /// <param name="value">The value parsed into a distributed identifier.</param>
    public static DistributedIdentifier FromDecimal(decimal value)
    {
      // GetBits returns lo, mid, hi and flags in that order. lo is the node, the low half of mid
      // is the offset, and hi plus the upper half of mid form the sequence. Sign and scale are
      // ignored.
      var bits = decimal.GetBits(value);
      var node = (uint) bits[0];
      var offset = (ushort) (bits[1] & 65535);
      var sequence = ((ulong) bits[2] & 4294967295) << 16
                    | ((ulong) bits[1] & 4294967295) >> 16;

      return new DistributedIdentifier
             {
               Node = node,
               Sequence = sequence,
               Offset = offset
             };
    }

    /// <summary>
    /// Exports an identifier as an efficient representation convertible to a
    /// native SQL Server 12-byte Binary (MSSQL) or to a 96-bit numeric value.
    /// </summary>
    /// <param name="low">The lowest 32 bits of the value, as an int.</param>
    /// <param name="mid">The middle 32 bits, which contains the offset as the lowest 16 bits. As an int.</param>
    /// <param name="high">The high 32 bits. As an int.</param>
    public void ToInt96(out int low, out int mid, out int high)
    {
      // This uses the same 96-bit layout as ToDecimal, so the mid and high outputs hold the same
      // words as the decimal.
      low = (int) Node; 
      high = (int) ((Sequence >> 16) & 4294967295);
      mid = (int) (Sequence & 65535) << 16 | Offset;
    }

    /// <summary>
    /// Layout: a header byte whose low nibble flags node (1), offset (2) and redirect (4) and whose
    /// high nibble is the sequence byte count. Then come one or two length bytes, the sequence, and
    /// any present fields, all little-endian with trailing zero bytes dropped. For example,
    /// sequence 300 alone gives 0x20, 0x2C, 0x01.
    /// </summary>
    public byte[] ToByteArray()
    {
      // Get the source bytes
      var sequence = BitConverter.GetBytes(Sequence);
      // A node, offset or redirect that is zero or absent is written with no bytes and no flag.
      var nodeBuffer = Node > 0 ? BitConverter.GetBytes(Node) : null;
      var offsetBuffer = Offset > 0 ? BitConverter.GetBytes(Offset) : null;
      var mergedBuffer = RedirectTo != null ? BitConverter.GetBytes((uint)RedirectTo) : null;

      // Determine the structure
      var structure = 0;
      var nodeLength = DetermineLength(nodeBuffer);
      if (nodeLength > 0)
      {
        structure |= 1;
      }

      var offsetLength = DetermineLength(offsetBuffer);
      if (offsetLength > 0)
      {
        structure |= 2;
      }

      var mergeLength = DetermineLength(mergedBuffer);
      if (mergeLength > 0)
      {
        structure |= 4;
      }

      // The sequence is always written, but a zero sequence takes no bytes and leaves a sequence
      // length of 0.
      var sequenceLength = DetermineLength(sequence);

      // Calculate length
      var length = 1 + sequenceLength + nodeLength + offsetLength + mergeLength;
      var headerByteCount = 1;
      // With all three optional fields present, their lengths need a third header byte. With only
      // one or two present, a single extra byte is enough.
      if (structure == 7)
      {
        length += 2;
        headerByteCount = 3;
      }
      else if (structure > 0)
      {
        length += 1;
        headerByteCount = 2;
      }

      // Write the data.
      var result = new byte[length];
      // The sequence byte count is at most 8, so it fits in the high nibble.
      result[0] = (byte) ((structure & 15) | ((sequenceLength & 15) << 4));
      Array.Copy(sequence, 0, result, headerByteCount, sequenceLength);
      headerByteCount += sequenceLength;

      if (nodeLength > 0)
      {
        result[1] = (byte) (nodeLength & 15);
        Array.Copy(nodeBuffer, 0, result, headerByteCount, nodeLength);
        headerByteCount += nodeLength;
      }

      if (offsetLength > 0)
      {
        if (nodeLength > 0)
        {
          result[1] = (byte) ((offsetLength & 15) << 4 | result[1]);
        }
        else
        {
          result[1] = (byte) (offsetLength & 15);
        }

        Array.Copy(offsetBuffer, 0, result, headerByteCount, offsetLength);
        headerByteCount += offsetLength;
      }

      if (mergeLength > 0)
      {
        if (nodeLength > 0 || offsetLength > 0)
        {
          if (nodeLength > 0 && offsetLength > 0)
          {
            result[2] = (byte) (mergeLength & 15);
          }
          else
          {
            result[1] = (byte) ((mergeLength & 15) << 4 | result[1]);
          }
        }
        else
        {
          result[1] = (byte) (mergeLength & 15);
        }

        Array.Copy(mergedBuffer, 0, result, headerByteCount, mergeLength);
        headerByteCount += mergeLength;
      }

      return result;
    }

    /// <summary>
    /// This returns the count of bytes up to the last non-zero byte. BitConverter output is
    /// little-endian here, so only high-order zeros are trimmed, and an all-zero value returns 0.
    /// </summary>
    private int DetermineLength(byte[] bits)
    {
      if (bits == null) return 0;
      for (var i = bits.Length - 1; i >= 0; i--)
      {
        if (bits[i] != 0)
        {
          return i + 1;
        }
      }

      return 0;
    }

    /// <summary>
    /// Parses a byte array and creates an object.
    /// </summary>
    /// <param name="content">The byte array containing the data.</param>
    public static DistributedIdentifier FromByteArray(byte[] content)
    {
      if (content == null) return null;
      return FromByteArray(content, 0);
    }

    /// <summary>
    /// Parses a byte array and creates an object.
    /// </summary>
    /// <param name="content">The byte array containing the data.</param>
    /// <param name="offset">The byte offset for the start of the content.</param>
    public static DistributedIdentifier FromByteArray(byte[] content, int offset)
    {
      // A null array, or an offset at or past the end, yields null rather than an identifier.
      if (content == null || content.Length <= offset) return null;

      // The low nibble is the field flags, and the high nibble is the sequence length.
      var structure = (byte) (content[offset] & 15);

      int position;
      var nodeLength = 0;
      var mergeLength = 0;
      var offsetLength = 0;
      if (structure == 7)
      {
        position = offset + 3;
        nodeLength = content[offset + 1];
        mergeLength = nodeLength >> 4;
        offsetLength = (content[offset + 2] & 15);
        nodeLength = nodeLength & 15;
      }
      else if (structure > 0)
      {
        position = offset + 2;
        nodeLength = content[offset + 1];
        mergeLength = nodeLength >> 4;
        nodeLength = nodeLength & 15;
      }
      else
      {
        position = offset + 1;
      }

      // Get the sequence                
      var sequenceLength = (content[offset] >> 4);
      // Bytes shorter than the full width are padded with zeros, so a trimmed little-endian value
      // reads back unchanged.
      var sequence = GetUInt64(content, position, sequenceLength);
      position += sequenceLength;

      // Get the node information            
      uint node = 0;
      if ((structure & 1) == 1)
      {
        node = GetUInt32(content, position, nodeLength);
        position += nodeLength;
      }

      // Get the offset
      ushort sequnceOffset = 0;
      if ((structure & 2) == 2)
      {
        var offsetSize = (structure & 1) == 1 ? mergeLength : nodeLength;
        sequnceOffset = GetUInt16(content, position, offsetSize);
        position += offsetSize;
      }

      // Check merged status
      uint? mergedTo = null;
      if ((structure & 4) == 4)
      {
        int offsetSize;
        if (structure == 7)
        {
          offsetSize = offsetLength;
        }
        else if ((structure & 1) == 1 || (structure & 2) == 2)
        {
          offsetSize = mergeLength;
        }
        else
        {
          offsetSize = nodeLength;
        }

        mergedTo = GetUInt32(content, position, offsetSize);
      }

      return new DistributedIdentifier
               {
                 Node = node,
                 Sequence = sequence,
                 Offset = sequnceOffset,
                 RedirectTo = mergedTo
               };
    }

    // Simple helper method which takes the bits after the length and gets the integer value.
    private static ushort GetUInt16(byte[] content, int position, int length)
    {
      // A length above 2 here, above 4 in GetUInt32 or above 8 in GetUInt64 overruns the buffer
      // and throws.
      var value = new byte[2];
      Array.Copy(content, position, value, 0, length);
      return BitConverter.ToUInt16(value, 0);
    }

    // Simple helper method which takes the bits after the length and gets the integer value.
    private static uint GetUInt32(byte[] content, int position, int length)
    {
      var value = new byte[4];
      Array.Copy(content, position, value, 0, length);
      return BitConverter.ToUInt32(value, 0);
    }

    private static ulong GetUInt64(byte[] content, int position, int length)
    {
      var value = new byte[8];
      Array.Copy(content, position, value, 0, length);
      return BitConverter.ToUInt64(value, 0);
    }

    /// <summary>
    /// Encodes a distributed identifier into its textual representation
    /// utilizing the safe Base32 encoding algorithm.
    /// </summary>
    public override string ToString()
    {
      return Encode(Base32.Safe);
    }

    /// <summary>
    /// Provided a provided format, encodes the identifier into textual form.
    /// </summary>
    /// <param name="format">The format for the method.</param>
    /// <param name="formatProvider">The optional format provider to identify the output.</param>
    public string ToString(string format, IFormatProvider formatProvider)
    {
      // Validate
      if (string.IsNullOrWhiteSpace(format)) return ToString();

      // Create the result
      if (string.Equals(format, "base32", StringComparison.OrdinalIgnoreCase))
      {
        return Encode(Base32.Standard);
      }

      if (string.Equals(format, "friendly", StringComparison.OrdinalIgnoreCase)
          || string.Equals(format, "base10", StringComparison.OrdinalIgnoreCase))
      {
        return ToFriendlyString();
      }

      if (string.Equals(format, "base32safe", StringComparison.OrdinalIgnoreCase))
      {
        return Encode(Base32.Safe);
      }

      if (string.Equals(format, "base32hex", StringComparison.OrdinalIgnoreCase))
      {
        return Encode(Base32.Hex);
      }

      return ToString();
    }

    /// <summary>
    /// Encodes a distributed identifier into its textual representation utilizing
    /// a supplied encoder.
    /// </summary>
    /// <param name="encoder">The method of determining printable character set encoding.</param>
    public string Encode(IBinaryTextEncoding encoder)
    {
      // Text layout: a length character for the sequence, then the sequence, then an optional
      // offset block and an optional redirect block, each led by its own length character. Any
      // non-zero node comes last with no length character.
      var builder = new StringBuilder(16);
      var node = encoder.Encode(Sequence);
      var lengthBuilder = node.Length & 15;
      if (Offset != 0 || RedirectTo != null)
      {
        // Bit 16 of the first length character tells the parser that an offset character follows.
        // It is also set when only a redirect is present, in which case the offset length is 0.
        lengthBuilder |= 1 << 4;
      }

      builder.Append(GetLengthCharacter(lengthBuilder));
      builder.Append(node);

      if (Offset != 0 || RedirectTo != null)
      {
        var offset = Offset != 0 ? encoder.Encode(Offset) : string.Empty;
        var secondaryMetadata = offset.Length & 15;
        if (RedirectTo != null)
        {
          secondaryMetadata |= 1 << 4;
        }

        builder.Append(GetLengthCharacter(secondaryMetadata));
        builder.Append(offset);
      }

      if (RedirectTo != null)
      {
        var mergedTo = encoder.Encode((uint) RedirectTo);
        builder.Append(GetLengthCharacter(mergedTo.Length));
        builder.Append(mergedTo);
      }

      if (Node != 0)
      {
        builder.Append(encoder.Encode(Node));
      }

      return builder.ToString();
    }

    // Builds the length character
    private char GetLengthCharacter(int position)
    {
      // Any position above 31 is outside the alphabet and throws.
      return _characters[position];
    }

    /// <summary>
    /// Outputs the identifier as a readable human friendly string.
    /// </summary>
    public string ToFriendlyString()
    {
      var builder = new StringBuilder(16);
      builder.Append(Node);
      builder.Append('-');
      builder.Append(Sequence);

      // The offset is printed whenever a redirect follows, even when it is 0, so the redirect
      // always sits in the fourth dash-separated field.
      if (Offset != 0 || RedirectTo != null)
      {
        builder.Append('-');
        builder.Append(Offset);
      }
      if (RedirectTo != null)
      {
        builder.Append('-');
        builder.Append(RedirectTo);
      }

      return builder.ToString();
    }

    /// <summary>
    /// Converts a string encoded distributed identifier into its native form.
    /// </summary>
    /// <param name="value">The string value to be parsed.</param>
    /// <exception cref="FormatException">Unable to parse a distributed identifier from the value.</exception>
    public static DistributedIdentifier Parse(string value)
    {
      return Parse(value, Base32.Safe);
    }

    /// <summary>
    /// Converts a string encoded distributed identifier into its native form.
    /// </summary>
    /// <param name="value">The string value to be parsed.</param>
    /// <param name="encoding">The binary encoding used to parse the string.</param>
    /// <exception cref="FormatException">Unable to parse a distributed identifier from the value.</exception>
    public static DistributedIdentifier Parse(string value, IBinaryTextEncoding encoding)
    {
      DistributedIdentifier id;
      if (!TryParse(value, encoding, out id))
      {
        throw new FormatException("Unable to parse a distributed identifier from the value " + value + ".");
      }

      return id;
    }

    /// <summary>
    /// Converts a string encoded distributed identifier into its native form.
    /// </summary>
    /// <param name="value">The string value to be parsed.</param>
    /// <param name="id">The distributed identifier.</param>
    public static bool TryParse(string value, out DistributedIdentifier id)
    {
      return TryParse(value, Base32.Safe, out id);
    }

    /// <summary>
    /// Converts a string encoded distributed identifier into its native form.
    /// </summary>
    /// <param name="value">The string value to be parsed.</param>
    /// <param name="encoding">The binary encoding used to parse the string.</param>
    /// <param name="id">The distributed identifier.</param>
    public static bool TryParse(string value, IBinaryTextEncoding encoding, out DistributedIdentifier id)
    {
      // A null value succeeds with a null identifier. An empty or blank value succeeds with an
      // all-default identifier.
      if (string.IsNullOrWhiteSpace(value))
      {
        id = (value == null) ? null : new DistributedIdentifier();
        return true;
      }

      // Trim
      value = value.Trim();
      id = null;

      // Get length
      byte length;
      if (!TryDecodeLength(value[0], out length))
      {
        // A first character outside the length alphabet is taken as the friendly form, so both
        // forms are accepted by one entry point.
        return TryParseFriendly(value, out id);
      }
      var position = 1;

      // Calculate sequence value length
      var sequenceLength = (int) (length & 15);

      // Read the sequence
      ulong sequence;
      if (!encoding.TryUInt64(value, position, sequenceLength, out sequence))
      {
        return TryParseFriendly(value, out id);
      }
      position += sequenceLength;

      // If there's an offset load that length
      var hasOffset = ((length >> 4) == 1);
      var hasMerge = false;
      ushort offset = 0;
      uint? mergedTo = null;
      if (hasOffset)
      {
        // Get the length of the offset and merge information
        byte offsetLength;
        if (position >= value.Length
            || !TryDecodeLength(value[position], out offsetLength))
        {
          return TryParseFriendly(value, out id);
        }
        position++;

        // Parse the offset information
        var target = (int) offsetLength & 15;
        if (!encoding.TryUInt16(value, position, target, out offset))
        {
          return TryParseFriendly(value, out id);
        }
        position += target;

        // Check if there is  merge sequence
        hasMerge = offsetLength >> 4 == 1;
      }

      if (hasMerge)
      {
        byte mergedLength;
        if (position >= value.Length
            || !TryDecodeLength(value[position], out mergedLength))
        {
          return TryParseFriendly(value, out id);
        }

        position++;
        var target = (int) mergedLength & 15;
        uint mergedUInt;
        if (!encoding.TryUInt32(value, position, target, out mergedUInt))
        {
          return TryParseFriendly(value, out id);
        }

        mergedTo = mergedUInt;
        position += target;
      }

      // Parse the node
      uint node = 0;
      // Whatever text is left after the metadata is the node. It has no length character, so it
      // runs to the end of the string, and an empty tail means node 0.
      if (position != value.Length && !encoding.TryUInt32(value, position, value.Length - position, out node))
      {
        return TryParseFriendly(value, out id);
      }

      // Create the identifier from the data-set
      id = new DistributedIdentifier
           {
             Node = node,
             Sequence = sequence,
             Offset = offset,
             RedirectTo = mergedTo
           };

      // Success
      return true;
    }

    // Attempts to decode the length
    private static bool TryDecodeLength(char input, out byte value)
    {
      // Only a to z, giving 0 to 25, and A to F, giving 26 to 31, are valid, to match the alphabet
      // used by Encode.
      var by = (byte) input;
      if (by >= 97 && by <= 122)
      {
        value = (byte) (by - 97);
      }
      else if (by >= 65 && by <= 70)
      {
        value = (byte) (by - 65 + 26);
      }
      else
      {
        value = 0;
        return false;
      }

      return value < 32;
    }

    /// <summary>
    /// Converts a string encoded distributed identifier into its native form.
    /// </summary>
    /// <param name="value">The string value to be parsed.</param>
    /// <exception cref="FormatException">Unable to parse a distributed identifier from the value.</exception>
    public static DistributedIdentifier ParseFriendly(string value)
    {
      DistributedIdentifier id;
      if (!TryParseFriendly(value, out id))
      {
        throw new FormatException("Unable to parse a distributed identifier from the value " + value + ".");
      }
      return id;
    }

    /// <summary>
    /// Converts a string encoded distributed identifier into its native form.
    /// </summary>
    /// <param name="value">The string value to be parsed.</param>
    public static bool TryParseFriendly(string value, out DistributedIdentifier id)
    {
      // Blank or null input succeeds with a null identifier. This differs from TryParse, which
      // returns a default identifier for blank input.
      id = null;
      if (string.IsNullOrWhiteSpace(value))
      {
        return true;
      }

      // Break
      var positionOfSeperator = value.IndexOf('-', 0);
      uint node = 0;
      if (positionOfSeperator < 0)
      {
        // Attempt to parse as a decimal.
        decimal dec;
        // With no dash, the whole string is read as the 96-bit decimal form handled by
        // FromDecimal.
        if (!decimal.TryParse(value, out dec))
        {
          return false;
        }

        id = FromDecimal(dec);
        return true;
      }
      // Check node
      if (!uint.TryParse(value.Substring(0, positionOfSeperator), out node)) return false;

      // Move to sequence
      positionOfSeperator++;
      var positionOfMiddleSeperator = value.IndexOf('-', positionOfSeperator);
      // An empty sequence field, as in "5--1", is rejected.
      if (positionOfMiddleSeperator == positionOfSeperator) return false;

      if (positionOfMiddleSeperator < 0)
      {
        // Consume the rest as a sequence number.
        ulong pseq;
        if (!ulong.TryParse(value.Substring(positionOfSeperator), out pseq))
        {
          return false;
        }

        // Form "node-sequence", for example "5-42", gives node 5 and sequence 42, with offset 0
        // and no redirect.
        id = new DistributedIdentifier
             {
               Node = node,
               Sequence = pseq
             };
        return true;
      }

      ulong sequence;
      if (!ulong.TryParse(value.Substring(positionOfSeperator, positionOfMiddleSeperator - positionOfSeperator), out sequence))
      {
        return false;
      }

      // Move to the offset
      ushort offset = 0;
      uint? mergeTo = null;
      positionOfMiddleSeperator++;

      var positionOfMerged = value.IndexOf('-', positionOfMiddleSeperator);
      // A fourth field is read as the redirect target, and the third field is then the offset.
      if (positionOfMerged >= 0)
      {
        // Get the offset
        if (!ushort.TryParse(value.Substring(positionOfMiddleSeperator, positionOfMerged - positionOfMiddleSeperator), out offset))
        {
          return false;
        }

        // Get merge offset
        uint merge;
        if (!uint.TryParse(value.Substring(positionOfMerged + 1), out merge))
        {
          return false;
        }

        mergeTo = merge;
      }
      else if (!ushort.TryParse(value.Substring(positionOfMiddleSeperator), out offset))
      {
        return false;
      }

      // Success
      id = new DistributedIdentifier
           {
             Node = node,
             Sequence = sequence,
             Offset = offset,
             RedirectTo = mergeTo
           };
      return true;
    }

    // Checks equality
    public bool Equals(DistributedIdentifier other)
    {
      if (other == null) return false;
      return (Sequence == other.Sequence
              && Node == other.Node
              && Offset == other.Offset
              && RedirectTo == other.RedirectTo);
    }

    /// <summary>
    /// Comparasion between the two identifier types.
    /// </summary>
    /// <param name="other">The right value type being parsed.</param>
    public int CompareTo(DistributedIdentifier other)
    {
      // Check nulls
      if (other == null)
      {
        return 1;
      }

      int compare;

      // Check big on highest cost
      compare = Sequence.CompareTo(other.Sequence);
      if (compare != 0) return compare;

      // Check offset
      compare = Offset.CompareTo(other.Offset);
      if (compare != 0) return compare;

      // Check cluster node
      compare = Node.CompareTo(other.Node);
      if (compare != 0) return compare;

      // A missing redirect sorts before any present one.
      if (RedirectTo != null)
      {
        if (other.RedirectTo == null)
        {
          return 1;
        }

        return RedirectTo.Value.CompareTo(other.RedirectTo.Value);
      }

      if (other.RedirectTo != null)
      {
        return -1;
      }

      // Fully Equals
      return 0;
    }

    /// <summary>
    /// Converts to an identifier from a byte array.
    /// </summary>
    /// <param name="right">The value from a byte array.</param>
    public static implicit operator DistributedIdentifier(byte[] right)
    {
      return FromByteArray(right);
    }

    /// <summary>
    /// Converts to an identifier from a string.
    /// </summary>
    /// <param name="right">The value from a string.</param>
    public static implicit operator DistributedIdentifier(string right)
    {
      // This goes through Parse, so an invalid string throws FormatException and a null string
      // yields null.
      return Parse(right);
    }

    /// <summary>
    /// Converts to an identifier from a 96-bit numeric value.
    /// </summary>
    /// <param name="right">The value from a 96-bit numeric value.</param>
    public static implicit operator DistributedIdentifier(decimal right)
    {
      return FromDecimal(right);
    }
  }
}
