/*
 * Holds a customer's name parts as strings (display, given, surname, middle and billpay), each a
 * message property under the name root of the urn:bank:online:security contract.
 */
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Bank.Online.Security
{
	[DataRoot("name")]
	[DataContract(Name="CustomerName", Namespace="urn:bank:online:security")]
	public class CustomerName
	{
		/// <summary>
		/// Every setter here is protected internal, so code outside this assembly can read the
		/// parts but only subclasses can assign them.
		/// </summary>
		[DataMember]
		[DataProperty("display", DataSetType.Message, DataSetType.None)]
		public string Display
		{
			get;
			protected internal set;
		}

		[DataMember]
		[DataProperty("given", DataSetType.Message, DataSetType.None)]
		public string Given
		{
			get;
			protected internal set;
		}

		[DataMember]
		[DataProperty("surname", DataSetType.Message, DataSetType.None)]
		public string Surname
		{
			get;
			protected internal set;
		}

		[DataMember]
		[DataProperty("middle", DataSetType.Message, DataSetType.None)]
		public string Middle
		{
			get;
			protected internal set;
		}

		[DataMember]
		[DataProperty("billpay", DataSetType.Message, DataSetType.None)]
		public string Billpay
		{
			get;
			protected internal set;
		}
	}
}
