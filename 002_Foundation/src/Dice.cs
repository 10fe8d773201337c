using System;
using System.Security.Cryptography;

namespace Foundation
{
  /// <summary>
  /// Provides a uniform random source of data cryptographically gauranteed as
  /// suitable for security purposes.
  /// </summary>
  public static class Dice
  {
    /// <summary>
    /// One generator instance is shared by every call on this class.
    /// </summary>
    private static readonly RandomNumberGenerator _rng = RandomNumberGenerator.Create();

    /// <summary>
    /// Fills a byte array with random data.
    /// </summary>
    /// <param name="data">The array to fill with data.</param>
    public static void GetBytes(byte[] data)
    {
      _rng.GetBytes(data);
    }

    /// <summary>
    /// Generates a byte array of a specified length filled with random data.
    /// </summary>
    /// <param name="length">The number of bytes in the array.</param>
    /// <returns>A byte array filled with random data.</returns>
    public static byte[] GetBytes(int length)
    {
      var result = new byte[length];
      _rng.GetBytes(result);
      return result;
    }

    /// <summary>
    /// Calculates a true random number, which is cryptographically uniform, on
    /// a scale of 0 to specific maximum value.
    /// </summary>
    /// <param name="maximum">The maximum value, which is exclusive.</param>
    /// <returns>A value on the scale of 0 to (max - 1).</returns>
    public static int Roll(int maximum)
    {
      // The result lies in 0 to maximum - 1, so maximum must be at least 1 or the range check in
      // the overload throws.
      return Roll(0, maximum);
    }

    /// <summary>
    /// Calculates a true random number, which is cryptographically uniform, on
    /// a scale of minumum to maximum value.
    /// </summary>
    /// <param name="minimum">The minimum value, which is inclusive.</param>
    /// <param name="maximum">The maximum value, which is exclusive.</param>
    /// <returns></returns>
    public static int Roll(int minimum, int maximum)
    {
      // An empty or reversed range would make the modulus below zero or negative, so it is
      // rejected before any bytes are drawn.
      if (minimum >= maximum)
      {
        throw new ArgumentOutOfRangeException(
          "The minimum seed value cannot be greater than or equal to the maximum value.");
      }

      var range = maximum - minimum;
      var limit = (1L << 31) - ((1L << 31) % range);
      int random;
      do
      {
        // Create a buffer for the number
        var buffer = GetBytes(4);

        // Convert to a positive int, drawing again above the largest whole multiple of the range.
        random = BitConverter.ToInt32(buffer, 0) & int.MaxValue;
      } while (random >= limit);

      // Clearing the sign bit gives a value from 0 to int.MaxValue, so the remainder is never
      // negative. For example, minimum 10 and maximum 15 give 10 plus a remainder of 0 to 4.
      return minimum + (random % range);
    }
  }
}
