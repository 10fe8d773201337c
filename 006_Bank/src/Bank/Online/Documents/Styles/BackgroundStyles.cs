/*
 * Background settings: an optional color, an image given as a resource reference, and a nullable
 * image aspect.
 */
using Enterprise.Serialization;

namespace Bank.Online.Documents.Styles
{
	[DataRoot("background_styles")]
	public class BackgroundStyles
	{
		[DataProperty("color")]
		public Color Color { get; set; }
		[DataProperty("image")]
		public ResourceReference Image { get; set; }
		[DataProperty("aspect")]
		public ImageAspect? Aspect { get; set; }
	}
}
