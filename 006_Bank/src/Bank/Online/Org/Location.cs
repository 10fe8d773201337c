using System;
using System.Runtime.Serialization;

using Enterprise.Serialization;
using Enterprise.Geography;

namespace Bank.Online.Org
{
	/// <summary>
	/// Branch or other site, marked for both data contract and Enterprise serializers.
	/// </summary>
	[DataContract(Name = "Location", Namespace = "http://schemas.sytador.com/bank/online/org")]
	[DataRoot("location")]
	public class Location
	{

		#region Constructors

		/// <summary>
		/// Hour, service and event lists start empty, not null, so they can be walked at once; a
		/// reply or caller may still set them to null.
		/// </summary>
		public Location() {
			DriveThru = new LocationHoursCollection();
			Lobby = new LocationHoursCollection();
			Services = new LocationServiceCollection();
			UpcomingEvents = new LocationEventCollection();
		}
		/// <summary>
		/// Has no data attribute, so neither serializer reads or writes it.
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// Gets or sets the number.
		/// </summary>
		/// <value>The number.</value>
		[DataMember]
		[DataAttribute("number", DataSetType.InBound)]
		public int Number {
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
		/// Gets or sets the institution.
		/// </summary>
		/// <value>The institution.</value>
		[DataMember]
		[DataProperty("institution", DataSetType.InBound, DataSetType.None)]
		public Institution Institution {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		/// <value>The type.</value>
		[DataMember]
		[DataProperty("type", DataSetType.InBound, DataSetType.None)]
		public LocationType Type {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the store type.
		/// </summary>
		/// <value>The store type.</value>
		[DataMember]
		[DataProperty("store_type", DataSetType.InBound, DataSetType.None)]
		public LocationStoreType StoreType {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the address.
		/// </summary>
		/// <value>The address.</value>
		[DataMember]
		[DataProperty("address", DataSetType.InBound, DataSetType.None)]
		public Bank.Online.Contacts.DomesticAddress Address {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the phone numbers.
		/// </summary>
		/// <value>The phone numbers.</value>
		[DataMember]
		[DataProperty("phone_numbers", DataSetType.InBound, DataSetType.None)]
		public Bank.Online.Contacts.PhoneNumberCollection PhoneNumbers {
			get;
			set;
		}

		/// <summary>
		/// Gets the lobby hours.
		/// </summary>
		/// <value>The lobby hours.</value>
		[DataMember]
		[DataProperty("lobby", DataSetType.InBound, DataSetType.None)]
		public LocationHoursCollection Lobby {
			get;
			set;
		}

		/// <summary>
		/// Gets the drive-thru hours.
		/// </summary>
		/// <value>The drive-thru hours.</value>
		[DataMember]
		[DataProperty("drivethru", DataSetType.InBound, DataSetType.None)]
		public LocationHoursCollection DriveThru {
			get;
			set;
		}

		/// <summary>
		/// Gets the services.
		/// </summary>
		/// <value>The services.</value>
		[DataMember]
		[DataProperty("services", DataSetType.InBound, DataSetType.None)]
		public LocationServiceCollection Services {
			get;
			set;
		}

		/// <summary>
		/// Gets the upcoming events.
		/// </summary>
		/// <value>The upcoming events.</value>
		[DataMember]
		[DataProperty("upcoming_events", DataSetType.InBound, DataSetType.None)]
		public LocationEventCollection UpcomingEvents {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the distance.
		/// </summary>
		/// <value>The distance.</value>
		[DataMember]
		[DataProperty("distance", DataSetType.InBound, DataSetType.None)]
		public GeographicDistance Distance {
			get;
			set;
		}

		/// <summary>
		/// Yields the location of a successful reply; a failed one throws the error built from it.
		/// </summary>
		public static implicit operator Location(LocationResponse right) {
			if (Enterprise.ServiceModel.Responses.CanCast((Enterprise.ServiceModel.IAck)right, true)) {
				return right.Location;
			} else {
				throw Enterprise.ServiceModel.Responses.BuildException((Enterprise.ServiceModel.IAck)right);
			}
		}

		#endregion
	}
}
