using Enterprise.Serialization;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Enterprise.Security
{
    [DataRoot("exception")]
    [DataContract(Name = "AuditExceptionDetail", Namespace = "urn:enterprise:security")]
    public class AuditExceptionDetail
    {
        /// <summary>
        /// Parameterless constructor for deserializers.
        /// </summary>
        public AuditExceptionDetail()
        {

        }

        public AuditExceptionDetail(Exception exception)
        {
            // A null exception leaves every property null instead of throwing.
            if (exception == null)
                return;

            Message = exception.Message;
            TypeName = exception.GetType().FullName;
            StackTrace = exception.StackTrace;

            // Recurses down the inner-exception chain, so the depth of the detail tree matches the
            // chain.
            if (exception.InnerException != null)
                InnerException = new AuditExceptionDetail(exception.InnerException);
        }

        #region Serialized Properties

        [XmlElement("innerException")]
        [DataProperty("innerException", DataSetType.Optional, DataSetType.Null)]
        public AuditExceptionDetail InnerException
        {
            get;
            set;
        }

        [XmlElement("type")]
        [DataProperty("type", DataSetType.Optional, DataSetType.Null)]
        public string TypeName
        {
            get;
            set;
        }

        [XmlElement("message")]
        [DataProperty("message", DataSetType.Optional, DataSetType.Null)]
        public string Message
        {
            get;
            set;
        }

        [XmlElement("stackTrace")]
        [DataProperty("stackTrace", DataSetType.Optional, DataSetType.Null)]
        public string StackTrace
        {
            get;
            set;
        }

        #endregion
    }

	/// <summary>
	/// Device profile used as a supplement to trusted device validations.
	/// </summary>
    [DataRoot("device")]
	[DataContract(Name = "DeviceProfile", Namespace = "urn:enterprise:security")]
    public class DeviceProfile
	{
        #region Serialized Properties

		/// <summary>
		/// Gets or sets the "do not track" attribute.
		/// </summary>
        [DataMember]
        [DataProperty("do_not_track", DataSetType.Optional, DataSetType.Null)]
        public bool? DoNotTrack
        {
            get;
            set;
        }

		/// <summary>
		/// Device token.
		/// </summary>
        [DataMember]
        [DataProperty("token", DataSetType.Optional, DataSetType.Null)]
        public DeviceToken Token
        {
            get;
            set;
        }

        /// <summary>
        /// User agent values as reported by the operating system.
        /// </summary>
        [DataMember]
        [DataProperty("userAgent", DataSetType.Optional, DataSetType.Null)]
        public string UserAgent
        {
            get;
            set;
        }

		/// <summary>
		/// Platform tag.
		/// </summary>
		[DataMember]
		[DataProperty("tag", DataSetType.Optional, DataSetType.Null)]
		public string Tag
		{
			get;
			set;
		}

		/// <summary>
		/// Name of the platform manufacturer.
		/// </summary>
		[DataMember]
		[DataProperty("manufacturer", DataSetType.Optional, DataSetType.Null)]
		public string Manufacturer
		{
			get;
			set;
		}

        /// <summary>
        /// Model information as reported by the operating system.
        /// </summary>
        [DataMember]
        [DataProperty("model", DataSetType.Optional, DataSetType.Null)]
        public DeviceComponent Model
        {
            get;
            set;
        }

		/// <summary>
		/// State of the device's support for biometrics.
		/// </summary>
		[DataMember]
		[DataProperty("biometrics", DataSetType.Optional, DataSetType.Null)]
		public BiometricsAvailability Biometrics
		{
			get;
			set;
		}

        /// <summary>
        /// Device's operating system properties.
        /// </summary>
        [DataMember]
        [DataProperty("operatingSystem", DataSetType.Optional, DataSetType.Null)]
        public DeviceComponent OperatingSystem
        {
            get;
            set;
        }

        /// <summary>
        /// Device's application properties.
        /// </summary>
        [DataMember]
        [DataProperty("application", DataSetType.Optional, DataSetType.Null)]
        public DeviceComponent Application
        {
            get;
            set;
        }

        /// <summary>
        /// Device's browsing layout engine properties if available.
        /// </summary>
        [DataMember]
        [DataProperty("layoutEngine", DataSetType.Optional, DataSetType.Null)]
        public DeviceComponent LayoutEngine
        {
            get;
            set;
        }

		/// <summary>
		/// Unique fingerprint identifying the mobile device.
		/// </summary>
        [DataMember]
        [DataProperty("fingerprint", DataSetType.Optional, DataSetType.Null)]
		public ParametersDictionary Fingerprint
		{
			// The private setter means only the serializer or this class can replace the
			// dictionary. It starts out null because no constructor assigns it.
			get;
            private set;
		}

        /// <summary>
        /// Collection of additional supporting device information parameters.
        /// </summary>
        [DataMember]
        [DataProperty("parameters", DataSetType.Optional, DataSetType.Null)]
        public ParametersDictionary Parameters
        {
            get;
            private set;
        }

		#endregion

        #region Methods

        /// <summary>
        /// Gets the interface style if available.
        /// </summary>
        /// <returns>Interface style or empty string.</returns>
        public string DetermineInterfaceStyle()
        {
            // Prioritize the style.
            // Default to empty string if not determined.

            if (Model != null && !string.IsNullOrEmpty(Model.InterfaceStyle))
                return Model.InterfaceStyle;

            // Order of precedence is Model, Application, LayoutEngine, then OperatingSystem. The
            // first non-empty style wins.
            if (Application != null && !string.IsNullOrEmpty(Application.InterfaceStyle))
                return Application.InterfaceStyle;

            if (LayoutEngine != null && !string.IsNullOrEmpty(LayoutEngine.InterfaceStyle))
                return LayoutEngine.InterfaceStyle;

            if (OperatingSystem != null && !string.IsNullOrEmpty(OperatingSystem.InterfaceStyle))
                return OperatingSystem.InterfaceStyle;

            return string.Empty;
        }

        /// <summary>
        /// Determine if the device profile matches the another profile.
        /// </summary>
        /// <param name="compareTo">Another device profile.</param>
        /// <param name="enforceVersion">Enforce the version number for each component profile.</param>
        /// <param name="reviewFingerprint">Review the unique fingerprint.</param>
        /// <returns>True or false.</returns>
        public bool Match(DeviceProfile compareTo, bool enforceVersion = false, bool reviewFingerprint = false)
        {
            // A null profile never matches, even when this profile is itself empty.
            if (compareTo == null)
                return false;

            var result = false;

            // Names are always compared but versions only when enforceVersion is set. Manufacturer
            // and Tag are always compared ignoring case. UserAgent, Token, DoNotTrack, Biometrics
            // and Parameters take no part.
            if (CompareDeviceComponent(this.Application, compareTo.Application, enforceVersion) && 
                CompareDeviceComponent(this.OperatingSystem, compareTo.OperatingSystem, enforceVersion) && 
                CompareDeviceComponent(this.LayoutEngine, compareTo.LayoutEngine, enforceVersion) && 
                CompareDeviceComponent(this.Model, compareTo.Model, enforceVersion) && 
                Compare(this.Manufacturer, compareTo.Manufacturer) && Compare(this.Tag, compareTo.Tag))
            {
                // The fingerprint is checked only after every other check has passed. With
                // reviewFingerprint false, fingerprints are ignored entirely.
                result = (reviewFingerprint) ? CompareDeviceFingerprint(this.Fingerprint, compareTo.Fingerprint) : true;
            }

            return result;
        }

        /// <summary>
        /// Compare one device component with another.
        /// </summary>
        /// <param name="knownProfile">Another component.</param>
        /// <param name="currentDevice">Another component.</param>
        /// <param name="enforceVersion">Enforce the version number.</param>
        /// <returns>True or false.</returns>
        public static bool CompareDeviceComponent(DeviceComponent knownProfile, DeviceComponent currentDevice, bool enforceVersion = false)
        {
            // A null component is treated like one with empty name and version. A missing
            // component therefore matches one whose name is blank.
            if (knownProfile == null)
                knownProfile = DeviceComponent.Empty;

            if (currentDevice == null)
                currentDevice = DeviceComponent.Empty;

            if (!Compare(knownProfile.Name, currentDevice.Name))
                return false;

            // Versions are compared as text, so "1.0" and "1.0.0" differ.
            if (enforceVersion && !Compare(knownProfile.Version, currentDevice.Version))
                return false;

            // Found all matching.
            return true;
        }

        /// <summary>
        /// Compare two strings with OIC.
        /// </summary>
        static bool Compare(string left, string right)
        {
            // Handle nulls carefully.
            if (String.Compare(left, right, StringComparison.OrdinalIgnoreCase) == 0)
                return true;

            // Null, empty and whitespace count as equal to each other, so null matches "  ".
            // Non-blank values must match exactly, ignoring case only.
            return string.IsNullOrWhiteSpace(left) && string.IsNullOrWhiteSpace(right);
        }

        /// <summary>
        /// Compare two device fingerprints.
        /// </summary>
        public static bool CompareDeviceFingerprint(ParametersDictionary knownProfile, ParametersDictionary currentDevice)
        {
            // Two null fingerprints match; a single null never does.
            if (knownProfile == null || currentDevice == null)
                return knownProfile == null && currentDevice == null;

            // Must have the same number of values.
            if (knownProfile.Count != currentDevice.Count)
                return false;

            // Not the same keys.
            foreach (var kv in knownProfile)
            {
                // Equal counts plus every known key being found means both dictionaries hold the
                // same key set. Keys are looked up with the dictionary's own comparer, while
                // values are compared ignoring case.
                var value = default(string);

                // Key not found.
                if (!currentDevice.TryGetValue(kv.Key, out value))
                    return false;

                // Different valued keys.
                if (string.Compare(kv.Value, value, StringComparison.OrdinalIgnoreCase) != 0)
                    return false;
            }

            // Found all matching.
            return true;
        }

        #endregion
    }
}
