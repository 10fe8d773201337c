using Core.Common.Public.Media;
using Enterprise.Serialization;
using System;

namespace Core.Consumer.Announce.Backgrounds {
    /// <summary>
    /// Represents the details of a device background that can be bound to a view
    /// </summary>
    [DataRoot]
    public class DeviceBackground : IDeviceBackground {
        #region Properties

        /// <summary>
        /// Gets or sets the identifier of the background represented
        /// </summary>
        [DataProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the hash representing the contents of the background
        /// </summary>
        [DataProperty("hash")]
        public string Hash { get; set; }

        /// <summary>
        /// Gets or sets the content type that was provided for the underlying background asset
        /// </summary>
        [DataProperty("content_type")]
        public string ContentType { get; set; }

        /// <summary>
        /// Gets or sets the content length of the underlying background asset
        /// </summary>
        [DataProperty("content_length")]
        public long? ContentLength { get; set; }

        /// <summary>
        /// Gets or sets the minimum time stamp for which this background should be applied
        /// </summary>
        [DataProperty("from")]
        public DateTime? From { get; set; }

        /// <summary>
        /// Gets or sets the maximum time stamp for which this background should be applied
        /// </summary>
        [DataProperty("thru")]
        public DateTime? Thru { get; set; }

        /// <summary>
        /// Gets or sets the aspect that should be applied to the background as it is displayed
        /// </summary>
        [DataProperty("aspect")]
        public ContentAspect? Aspect { get; set; }

        /// <summary>
        /// Gets or sets the horizontal alignment that should be applied to the background as it is displayed
        /// </summary>
        [DataProperty("horizontal_align")]
        public ContentAlignment? HorizontalAlignment { get; set; }

        /// <summary>
        /// Gets or sets the vertical alignment that should be applied to the background as it is displayed
        /// </summary>
        [DataProperty("vertical_align")]
        public ContentAlignment? VerticalAlignment { get; set; }

        #endregion Properties
    }
}
