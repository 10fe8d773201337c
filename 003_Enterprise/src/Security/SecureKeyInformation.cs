/*
 * Adds an entropy string to the protected kind and value pair, serialized under the "key" root.
 */
using Enterprise.Serialization;

namespace Enterprise.Security
{
	[
	DataRoot("key")
	]
	public class SecureKeyInformation : ProtectedDataInformation
	{
		[DataProperty("entropy", DataSetType.Content, DataSetType.Inherit)]
		public string Entropy
		{
			get;
			set;
		}
	}
}
