/*
 * A sealed ContentSection that adds one Author item, serialized under the "article" root next to
 * everything the section already carries.
 */
namespace Enterprise.ContentManagement
{
	using System.Runtime.Serialization;
	using Enterprise.Serialization;

	[DataRoot("article")]
	[DataContract(Name = "ContentArticle", Namespace = "urn:enterprise:content")]
	public sealed class ContentArticle : ContentSection
	{
		[DataMember]
		[DataProperty("author", DataSetType.Content, DataSetType.Inherit)]
		public ContentItem Author
		{
			get;
			set;
		}
	}
}
