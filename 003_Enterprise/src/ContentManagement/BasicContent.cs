/*
 * A content node whose payload is the string Value, carrying an optional display kind,
 * rich-content allowance and style next to the metadata it inherits from Content. A plain string
 * converts implicitly into a new instance holding it as Value, and ToString gives that Value back.
 */
namespace Enterprise.ContentManagement
{
	using System;
	using System.Runtime.Serialization;
	using Enterprise.Serialization;

	[DataRoot("basic")]
	[DataContract(Name = "BasicContent", Namespace = "urn:enterprise:content")]
	public class BasicContent : Content, IContentItem
	{
		[DataMember]
		[DataAttribute("display", DataSetType.Content)]
		public ContentDisplay Display
		{
			get;
			set;
		}

		[DataMember]
		[DataAttribute("allowance", DataSetType.Content)]
		public RichContentAllowance Allowance
		{
			get;
			set;
		}

		[DataMember]
		[DataAttribute("style", DataSetType.Content)]
		public String Style
		{
			get;
			set;
		}

		[DataMember]
		[DataProperty("value", DataSetType.Content, DataSetType.Inherit)]
		public String Value
		{
			get;
			set;
		}

		/// <summary>
		/// Returns null, not an empty string, while Value has not been set.
		/// </summary>
		public override String ToString()
		{
			return this.Value;
		}

		public static implicit operator BasicContent(String right)
		{
			return new BasicContent { Value = right };
		}
	}
}
