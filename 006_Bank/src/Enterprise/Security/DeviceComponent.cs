using Enterprise.Serialization;
using System.Runtime.Serialization;
using System;

namespace Enterprise.Security
{
	/// <summary>
	/// Device component such as operating system, layout engine or type of device.
	/// </summary>
    [DataRoot("component")]
	[DataContract(Name = "DeviceComponent", Namespace = "urn:enterprise:security")]
	public class DeviceComponent
	{
        /// <summary>
        /// Returns a fresh instance on every call, so callers may change it without affecting other
        /// users.
        /// </summary>
        public static DeviceComponent Empty
        {
            get
            {
                return new DeviceComponent()
                {
                    Name = string.Empty, Version = string.Empty
                };
            }
        }

		/// <summary>
		/// Name of the device component using a common known brand or OSS project name.
		/// </summary>
        [DataMember]
        [DataAttribute("name", DataSetType.Optional)]
		public string Name { get; set; }

		/// <summary>
		/// Version of the device component.
		/// </summary>
        [DataMember]
        [DataAttribute("version", DataSetType.Optional)]
		public string Version { get; set; }

		/// <summary>
		/// Interface style of the device component if known.
		/// </summary>
        [DataMember]
        [DataAttribute("interfaceStyle", DataSetType.Optional)]
        public string InterfaceStyle { get; set; }

		/// <summary>
		/// Is the device component supported and currently being maintained and upated.
		/// </summary>
		[DataMember]
		[DataAttribute("support", DataSetType.Optional)]
        public DeviceSupportLifecycle SupportLifecycle { get; set; }

		/// <summary>
		/// Ignore if the user has requested no tracking. Only used with the operating system.
		/// </summary>
		[DataMember]
		[DataAttribute("ignore_tracking_opt_out", DataSetType.Optional)]
		public bool? IgnoreTrackingOptOut { get; set; }

		/// <summary>
		/// Parses the Version value into an actual recognized Version class.
		/// </summary>
		/// <returns>A valid version instance or 0.0</returns>
		public Version ParseVersion()
		{
			// Null or empty versions yield 0.0 rather than throwing, so callers can always compare
			// the result.
			if (string.IsNullOrEmpty(Version))
				return new Version(0, 0);

			// Format properly, convert rogue data and handle bad values.
			var versionString = Version;
			var dotCount = 0;

			for (var i = 0; i < versionString.Length; i++)
			{
				var c = versionString[i];

				// Any character other than digits and dots rejects the whole string, so "1.2b" or
				// "10 beta" gives 0.0.
				if (c < '0' || c > '9')
				{
					if (c == '.')
					{
						dotCount++;

						// System.Version accepts at most four parts, which is three dots; a fourth
						// dot already fails.
						if (dotCount > 3)
							return new Version(0, 0);
					}
					else
						return new Version(0, 0);
				}
			}

			// Missing minor version
			if (dotCount == 0)
				versionString += ".0";

			// A bare major such as "14" becomes "14.0" above, because Version.TryParse needs at
			// least two parts. Strings like "1..2" or ".5" still fail here and fall back to 0.0.
			Version result = null;

			if (System.Version.TryParse(versionString, out result))
				return result;

			return new Version(0, 0);
		}

		/// <summary>
		/// Returns the name and version of the device component.
		/// </summary>
		public override string ToString()
		{
			// Whitespace-only values count as missing, so the output is "Name", "Name 1.2",
			// "[Unknown] 1.2" or "[Unknown]".
			if (string.IsNullOrWhiteSpace(Version))
			{
				if (!string.IsNullOrWhiteSpace(Name))
					return Name;

				return "[Unknown]";
			}

			return string.Format("{0} {1}", (string.IsNullOrWhiteSpace(Name)) ? "[Unknown]" : Name, Version);
		}
	}
}
