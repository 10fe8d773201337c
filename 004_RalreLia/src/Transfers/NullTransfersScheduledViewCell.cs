/*
 * Builds the list cell shown when there are no scheduled transfers. A single centred, non-wrapping
 * label goes through the shared variable-stack helper with an empty first argument, then sits
 * inside two padded vertical stacks. The outer stack's background colour is bound one-way to a
 * ListViewCellBackgroundColor property of the cell's binding context.
 */
using Xamarin.Forms;
using RalreLia.CustomRenderers;

namespace RalreLia.Transfers
{
	public class NullTransfersScheduledViewCell : ViewCell
	{
		public NullTransfersScheduledViewCell()
		{
			var noScheduledTransferLabel = new AppLabel
			{
				Text = TransfersResources.NoScheduledTransfersFound,
				LineBreakMode = LineBreakMode.NoWrap,
				HorizontalTextAlignment = TextAlignment.Center,
				Style = StyleHelper.HeadlineTableAccount
			};

			StackLayout stack = ScheduleTransferHelpers.BuildVariableStack("", noScheduledTransferLabel);
			var valueContainer = new StackLayout
			{
				Children =
				{
					new StackLayout
					{
						Spacing = 5,
						Orientation = StackOrientation.Vertical,
						Padding = new Thickness(10, 0, 0, 0),
						Children = {stack}
					}
				},
				Padding = new Thickness(5, 20, 15, 20),
				Spacing = 0,
				Orientation = StackOrientation.Vertical
			};

			// If the binding context has no such property, the binding leaves the stack's default
			// background in place.
			valueContainer.SetBinding(VisualElement.BackgroundColorProperty,
				new Binding("ListViewCellBackgroundColor", BindingMode.OneWay));
			View = valueContainer;
		}
	}
}
