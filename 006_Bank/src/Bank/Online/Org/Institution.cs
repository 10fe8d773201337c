using System.Runtime.Serialization;

using Enterprise.Serialization;

namespace Bank.Online.Org
{
	/// <summary>
	/// Marked for both serializers: data contract members and Enterprise data attributes.
	/// </summary>
	[DataContract(Name = "Institution", Namespace = "http://schemas.sytador.com/bank/online/org")]
	[DataRoot("institution")]	
	public class Institution
	{
		/// <summary>
		/// Builds a new object on each read, so changing one never alters another.
		/// </summary>
		public static Institution Unknown {
			get {
				var value = new Institution
				{
					Name = "Unknown",
					ShortName = "UNK"
				};
				return value;
			}
		}

		/// <summary>
		/// Gets the id.
		/// </summary>
		/// <value>The id.</value>
		[IgnoreData]
		[IgnoreDataMember]
		public int Id {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		[DataMember]
		[DataAttribute("name", DataSetType.InBound)]
		public string Name {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the short name.
		/// </summary>
		/// <value>The short name.</value>
		[DataMember]
		[DataAttribute("short_name", DataSetType.InBound)]
		public string ShortName {
			get;
			set;
		}
	}
}
