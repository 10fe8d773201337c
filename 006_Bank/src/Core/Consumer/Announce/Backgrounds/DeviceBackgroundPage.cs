using Enterprise.Serialization;

namespace Core.Consumer.Announce.Backgrounds {
    /// <summary>
    /// Represents the details of a page of available device backgrounds
    /// </summary>
    [DataRoot]
    public class DeviceBackgroundPage : IDeviceBackgroundPage {
        #region Properties

        /// <summary>
        /// True if the provided page represents the end of the collection of data
        /// </summary>
        [DataProperty("end")]
        public bool? End { get; set; }

        /// <summary>
        /// The page of requested assets
        /// </summary>
        [DataProperty("backgrounds")]
        public IDeviceBackgroundCollection Backgrounds { get; set; }

        #endregion Properties
    }
}
