/*
 * Shape a value is treated as: default, single value, dictionary or array.
 */
using System;
using System.Collections.Generic;

namespace Foundation.Serialization
{
    public enum DataPrimitiveType
    {
        Default,
        Value,
        Dictionary, 
        Array
    }
}
