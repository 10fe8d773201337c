/*
 * A plain List of ContentAttribute with no extra behavior, serialized as a collection whose
 * entries are elements named "Attribute".
 */
namespace Enterprise.ContentManagement
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using Enterprise.Serialization;

	[DataRoot("attributes")]
	[CollectionDataContract(Name = "ContentAttributeCollection", ItemName = "Attribute", Namespace = "urn:enterprise:content")]
	public class ContentAttributeCollection : List<ContentAttribute>
	{
		
	}
}
