/*
 * Collection shape of a documented message: none, array or dictionary.
 */
using System;
using System.Collections.Generic;

namespace Foundation.Serialization.Documentation
{
    public enum CollectionFormat
    {
        None,
        Array,
        Dictionary
    }
}
