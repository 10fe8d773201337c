/*
 * A bag of optional visual settings for one component, grouped by concern. Each value-type setting
 * is nullable and each nested group is a reference, so an unset setting is simply null rather than
 * a default. The class also exposes a single static dictionary of sheets that all code in the
 * process shares.
 */
using System;
using System.Collections.Generic;
using Enterprise.Serialization;

namespace Bank.Online.Documents.Styles
{
	[DataRoot("stylesheet")]
	public class StyleSheet
	{
		#region Static

		/// <summary>
		/// The comparer makes keys case-insensitive, so "Header" and "header" reach the same sheet,
		/// and adding both throws as a duplicate.
		/// </summary>
		private static Dictionary<string, StyleSheet> InitGlobalSytles()
		{
			return (new Dictionary<string, StyleSheet>(StringComparer.OrdinalIgnoreCase));
		}

		///////////////////////////////////////////////////////////////////////

		public static Dictionary<string, StyleSheet> Global { get; private set; } = InitGlobalSytles();

		#endregion

		#region Properties

		#region Identity

		/// <summary>
		/// Id and Import are plain strings; this class does no lookup in Global with them.
		/// </summary>
		[DataProperty("id")]
		public string Id { get; set; }
		[DataProperty("import")]
		public string Import { get; set; }

		#endregion

		#region Attributes

		/// <summary>
		/// Nullable flags keep "not set" apart from an explicit false.
		/// </summary>
		[DataProperty("enabled")]
		public bool? IsEnabled { get; set; }
		[DataProperty("visible")]
		public bool? IsVisible { get; set; }

		#endregion

		#region Sizes

		[DataProperty("size")]
		public BoxSize Size { get; set; }
		[DataProperty("minimum_size")]
		public BoxSize MinimumSize { get; set; }

		#endregion

		#region Opacity

		/// <summary>
		/// Opacity is stored as given, with no range check here.
		/// </summary>
		[DataProperty("opacity")]
		public decimal? Opacity { get; set; }

		#endregion

		#region Background

		[DataProperty("background")]
		public BackgroundStyles Background { get; set; }

		#endregion

		#region Border

		[DataProperty("border")]
		public BorderStyles Border { get; set; }

		#endregion

		#region Text

		[DataProperty("text")]
		public TextStyles Text { get; set; }

		#endregion

		#region Transform

		/// <summary>
		/// Anchor, rotation and translation each take up to three axes, while scale is a single
		/// decimal.
		/// </summary>
		[DataProperty("anchor")]
		public Coordinates Anchor { get; set; }
		[DataProperty("rotation")]
		public Coordinates Rotation { get; set; }
		[DataProperty("translation")]
		public Coordinates Translation { get; set; }
		[DataProperty("scale")]
		public decimal? Scale { get; set; }

		#endregion

		#region Spacing

		[DataProperty("padding")]
		public EdgeOffset Padding { get; set; }
		[DataProperty("margin")]
		public EdgeOffset Margin { get; set; }

		#endregion

		#region Alignment

		[DataProperty("horizontal")]
		public LayoutOptions HorizontalOptions { get; set; }
		[DataProperty("vertical")]
		public LayoutOptions VerticalOptions { get; set; }

		#endregion

		#region Misc

		[DataProperty("clip_to_bounds")]
		public bool? IsClippedToBounds { get; set; }

		#endregion

		#endregion
	}
}
