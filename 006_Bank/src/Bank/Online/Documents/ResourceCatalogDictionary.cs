/*
 * Maps catalog names, compared ordinally and ignoring case, to ResourceCatalog instances whose own
 * keys also ignore case.
 */
using System;
using System.Collections.Generic;
using Enterprise.Serialization;
namespace Bank.Online.Documents
{
	[DataRoot("catalogs")]
	public partial class ResourceCatalogDictionary:Dictionary<string, ResourceCatalog>
	{
		public ResourceCatalogDictionary()
			:base(StringComparer.OrdinalIgnoreCase)
		{ }
	}
}
