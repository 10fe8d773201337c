/*
 * A ContentItem with an added Name, used as the element type of ContentAttributeCollection and so
 * of Content.Attributes.
 */
namespace Enterprise.ContentManagement
{
	using System;
	using System.Runtime.Serialization;
	using Enterprise.Serialization;

	[DataRoot("attribute")]
	[DataContract(Name = "ContentAttribute", Namespace = "urn:enterprise:content")]
	public class ContentAttribute : ContentItem
	{
		[DataMember]
		[DataAttribute("name", DataSetType.Content)]
		public String Name
		{
			get;
			set;
		}
	}
}
