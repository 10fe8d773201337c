/*
 * View kind named "activity" with a color and a running flag; Build reads neither and returns
 * BuildUnknownElement's result.
 */
using Bank.Online.Documents.Styles;
using Enterprise.Serialization;
using Xamarin.Forms;
using Color = Bank.Online.Documents.Styles.Color;

namespace Bank.Online.Documents.Views
{
	[DataRoot("activity")]
	public class ActivityIndicator : ViewBase
	{
		#region Properties

		[DataProperty("color")]
		public Color Color { get; set; }
		[DataProperty("running")]
		public bool? IsRunning { get; set; }

		#endregion

		#region Build

		public override Element Build(DocumentContext context, DocumentComponent parent = null)
		{
			return BuildUnknownElement();
		}

		#endregion
	}
}
