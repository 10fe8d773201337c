/*
 * Marks a method as a parser for the data, with an optional format string.
 */
using System;

namespace Enterprise.Serialization
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class DataParserAttribute : Attribute
    {
        public DataParserAttribute()
        {
        }

        public String Format { get; set; }
    }
}
