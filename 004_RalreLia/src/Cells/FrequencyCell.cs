/*
 * Builds a fixed 50-high row for a selectable option: the bound Name on the left, followed by two
 * marks whose visibility follows the item's Selected property, one of them inverted through
 * InvertBoolenConverter. The marks are kept in fields so OnTapped can show the selected one at
 * once.
 */
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using static RalreLia.Helpers.AccountsHelper;
using Xamarin.Forms;

namespace RalreLia.Cells
{
    public class FrequencyCell : ViewCell
    {
        private FontAwesome5Label selectedCheckmark;
        private FontAwesome5Label checkmark;

        public FrequencyCell()
        {
            Height = 50;
            // The label's StartAndExpand takes the free width and pushes the marks to the right
            // edge. The AutomationId lets UI tests find the row.
            var stackedIn = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15, 5, 15, 5),
                AutomationId = AutomationLabelResources.FrequencyCell
            };

            var label = new AppLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Style = StyleHelper.SelectionScreenPrimaryLabel
            };
            label.SetBinding(Label.TextProperty, "Name");

            // Shown while Selected is false; only this mark sets the regular font family.
            checkmark = new FontAwesome5Label
            {
                Text = "\uF111",
                FontFamily = "FontAwesome5Regular",
                TextColor = Color.FromHex(ColorResources.VeryLightGrayLine),
                VerticalOptions = LayoutOptions.Center,
                FontSize = 24
            };

            selectedCheckmark = new FontAwesome5Label
            {
                Text = "\uF058",
                VerticalOptions = LayoutOptions.Center,
                FontSize = 24,
                TextColor = StyleHelper.ButtonGreen,
            };

            // These bindings read Selected, while AccountCell's read IsSelected, so the bound item
            // must expose the name used here.
            checkmark.SetBinding(VisualElement.IsVisibleProperty, "Selected",
                converter: new InvertBoolenConverter());
            selectedCheckmark.SetBinding(VisualElement.IsVisibleProperty, "Selected");

            stackedIn.Children.Add(label);
            stackedIn.Children.Add(checkmark);
            stackedIn.Children.Add(selectedCheckmark);
            View = stackedIn;
        }

        /// <summary>
        /// The mark changes at once on tap. This sets the visibility while keeping the
        /// bindings to Selected.
        /// </summary>
        protected override void OnTapped()
        {
            base.OnTapped();
            ((IElementController)selectedCheckmark).SetValueFromRenderer(VisualElement.IsVisibleProperty, true);
            ((IElementController)checkmark).SetValueFromRenderer(VisualElement.IsVisibleProperty, false);
        }
    }
}
