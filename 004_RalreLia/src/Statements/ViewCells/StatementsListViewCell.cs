/*
 * Builds one statement list row: a date label bound to the item's DateString on the left and a
 * gray glyph pushed to the right end, inside a white horizontal stack. Automation IDs on the label
 * and the row let UI tests find each item.
 */
using RalreLia.Config;
using RalreLia.CustomRenderers;
using Xamarin.Forms;

namespace RalreLia.Statements.ViewCells
{
	public class StatementsListViewCell : ViewCell
	{
		public StatementsListViewCell()
		{
			var date = new AppLabel { Style = StyleHelper.StatementListText, HorizontalOptions = LayoutOptions.StartAndExpand, AutomationId = AutomationLabelResources.Statements_ViewStatements_Item_Header };
			date.SetBinding(Label.TextProperty, "DateString");

			// Fixed icon character drawn by the FontAwesome5Label font; it carries no item data.
			var internationalGlyph = new FontAwesome5Label { Text = "\uF054", FontSize = 18, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.End };

			var innerStackView = new StackLayout
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.White,
				Padding = new Thickness(20, 25, 20, 25),
				Orientation = StackOrientation.Horizontal
			};

			innerStackView.Children.Add(date);
			innerStackView.Children.Add(internationalGlyph);

			innerStackView.AutomationId = AutomationLabelResources.Statements_ViewStatements_Item;

			View = innerStackView;
		}
	}
}
