/*
 * A string-to-string map with ordinal, case-insensitive keys, so "Title" and "TITLE" name one
 * entry.
 */
using System;
using System.Collections.Generic;
using Enterprise.Serialization;
namespace Bank.Online.Documents
{
	[DataRoot("catalog")]
	public partial class ResourceCatalog:Dictionary<string, string>
	{
        public ResourceCatalog()
            :base(StringComparer.OrdinalIgnoreCase)
        {}
    }
}
