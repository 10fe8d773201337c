using System;
using Core.Common.Public.Media;

namespace RalreLia.Helpers
{
	/// <summary>
	/// Background Base class
	/// </summary>
	public class DeviceBackground
	{
		/// <summary>
		/// Gets or sets a value indicating whether the current image is default system image
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is default image; otherwise, <c>false</c>.
		/// </value>
		public bool IsDefaultImage { get; set; }

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		/// <value>
		/// The identifier.
		/// </value>
		public string Id { get; set; }

		/// <summary>
		/// Gets or sets the hash.
		/// </summary>
		/// <value>
		/// The hash.
		/// </value>
		public string Hash { get; set; }

		/// <summary>
		/// Gets or sets the type of the content.
		/// </summary>
		/// <value>
		/// The type of the content.
		/// </value>
		public string ContentType { get; set; }

		/// <summary>
		/// Gets or sets the length of the content.
		/// </summary>
		/// <value>
		/// The length of the content.
		/// </value>
		public long ContentLength { get; set; }

		/// <summary>
		/// Gets or sets the height of the image.
		/// </summary>
		/// <value>
		/// The height of the image.
		/// </value>
		public double ImageHeight { get; set; }

		/// <summary>
		/// Gets or sets the width of the image.
        /// </summary>
        /// <value>
        /// The width of the image.
        /// </value>
        public double ImageWidth { get; set; }

        /// <summary>
        /// Gets or sets the aspect.
        /// </summary>
        /// <value>
        /// The aspect.
        /// </value>
        public ContentAspect? Aspect { get; set; }

		/// <summary>
		/// Gets or sets the horizontal alignment.
		/// </summary>
		/// <value>
		/// The horizontal alignment.
		/// </value>
		public ContentAlignment? HorizontalAlignment { get; set; }

		/// <summary>
		/// Gets or sets the vertical alignment.
		/// </summary>
		/// <value>
		/// The vertical alignment.
		/// </value>
		public ContentAlignment? VerticalAlignment { get; set; }

		/// <summary>
		/// Strings start empty rather than null, and a new background counts as the default image
		/// until changed.
		/// </summary>
		public DeviceBackground()
		{
			Id = String.Empty;
			Hash = String.Empty;
			ContentType = String.Empty;
			IsDefaultImage = true;
		}
	}
}
