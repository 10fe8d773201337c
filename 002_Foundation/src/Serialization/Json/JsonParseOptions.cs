/*
 * Holds the limits and key comparison for parsing raw JSON fragments. The depth and size setters
 * reject values of zero or less; the defaults are 255 and 2097152.
 */
using System;

namespace Foundation.Serialization.Json
{
	public class JsonParseOptions
	{
		public int MaximumDepth
		{
			get => _maxDepth;
			set
			{
				if (value <= 0) {
					throw new ArgumentOutOfRangeException("The maximum depth of a JSON object cannot be less than zero.");
				}
				_maxDepth = value;
			}
		}

		public long MaximumSize
		{
			get => _maxSize;
			set
			{
				if (value <= 0L) {
					throw new ArgumentOutOfRangeException("The maximum size of the JSON input cannot be less than zero.");
				}
				_maxSize = value;
			}
		}

		/// <summary>
		/// Null unless assigned; the deserializer copies each type map's comparison into it.
		/// </summary>
		public StringComparer Comparison { get; set; }


		//	Privates ...............................................................

		private int _maxDepth  = 255;
		private long _maxSize = 2097152;
	}
}
