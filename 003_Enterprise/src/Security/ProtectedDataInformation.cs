/*
 * Serializable pair of a kind label and a string value, both mapped as inheritable content
 * properties under the "protected_data" root.
 */
using Enterprise.Serialization;

namespace Enterprise.Security
{
	[
	DataRoot("protected_data")
	]
	public class ProtectedDataInformation
	{
		[DataProperty("kind", DataSetType.Content, DataSetType.Inherit)]
		public string Kind
		{
			get;
			set;
		}
		[DataProperty("value", DataSetType.Content, DataSetType.Inherit)]
		public string Value
		{
			get;
			set;
		}
	}
}
