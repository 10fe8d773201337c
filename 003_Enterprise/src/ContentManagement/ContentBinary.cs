/*
 * Content whose payload is a raw byte array, written out as element text through DataText. Content
 * registers it as a known type.
 */
namespace Enterprise.ContentManagement
{
	using System;
	using System.Runtime.Serialization;
	using Enterprise.Serialization;

	[DataRoot("binary")]
	[DataContract(Name = "ContentBinary", Namespace = "urn:enterprise:content")]
	public sealed class ContentBinary : Content
	{
		[DataMember]
		[DataText("value", DataSetType.Content)]
		public Byte[] Value
		{
			get;
			set;
		}
	}
}
