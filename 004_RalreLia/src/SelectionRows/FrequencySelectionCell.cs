/*
 * Builds a tappable row that shows a label, a selection text, a trailing chevron glyph and an
 * inline validation line. Tapping anywhere on the row opens a FrequencySelectionPage. That page is
 * given this cell's IFrequencySelector and current selectedFrequency, so the choice is made there
 * rather than in the cell. The public selection label starts with the placeholder text, and
 * selectedFrequency starts null. This class never updates either of them after construction.
 */
using System;
using Syncfusion.XForms.Buttons;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Pages.Shared;
using Xamarin.Forms;

namespace RalreLia.SelectionRows
{
    public class FrequencySelectionCell : StackLayout, IValidate
    {
        IFrequencySelector selector;
        Label validation;
        FontAwesome5Label validationIcon;
        /// <summary>
        /// Starts with the placeholder text in the hint style; it is public so the shown value can
        /// be replaced from outside.
        /// </summary>
        public Label selection;
        /// <summary>
        /// Null until set from outside; its current value is handed to the page on each tap.
        /// </summary>
        public FrequencySelection? selectedFrequency;

        public FrequencySelectionCell(string labelText, string placeholderText, IFrequencySelector selector, string automationId = null)
        {
            this.selector = selector;

            StackLayout parent = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            HorizontalOptions = LayoutOptions.FillAndExpand;
            Orientation = StackOrientation.Vertical;
            MinimumHeightRequest = Constants.MinHeight;
            Padding = new Thickness(5, 10, 5, 10);
            Spacing = 0;
            if (automationId != null)
            {
                AutomationId = automationId;
            }

            StackLayout layout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };

            StackLayout labelLayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0, 15, 0)
            };

            AppLabel label = new AppLabel()
            {
                Text = labelText,
                HorizontalOptions = LayoutOptions.Start,
                Style = StyleHelper.InputScreenLabel
            };

            selection = new AppLabel()
            {
                Text = placeholderText,
                Style = StyleHelper.InputScreenHintText,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };

            labelLayout.Children.Add(label);
            labelLayout.Children.Add(selection);

            StackLayout validationLayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0, 15, 0)
            };

            layout.Children.Add(labelLayout);
            layout.Children.Add(validationLayout);

            validationIcon = new FontAwesome5Label
            {
                IsVisible = false,
                TextColor = Color.FromHex(ColorResources.RejectedRed),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 10
            };

            validation = new AppLabel()
            {
                IsVisible = false,
                Style = StyleHelper.InlineError,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            validationLayout.Children.Add(validationIcon);
            validationLayout.Children.Add(validation);

            parent.Children.Add(layout);
            // Adds the chevron glyph in a right-aligned wrapper with 10 units of right padding,
            // after the label column.
            parent.Children.Add(new StackLayout { Padding = new Thickness(0, 0, 10, 0), HorizontalOptions = LayoutOptions.End, Spacing = 0, Children = { new FontAwesome5Label() { Text = "\uF054", TextColor = Color.FromHex(ColorResources.VeryLightGray), FontSize = 14 } } });

            Children.Add(parent);

            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.NumberOfTapsRequired = 1;

            tapGestureRecognizer.Tapped += NavigateTap_Tapped;
            // The recognizer sits on parent, so taps on the label, the selection text or the
            // chevron all open the page.
            parent.GestureRecognizers.Add(tapGestureRecognizer);
        }

        /// <summary>
        /// Builds a new page on every tap, with the selector and the value of selectedFrequency at
        /// that moment, and pushes it without animation.
        /// </summary>
        async void NavigateTap_Tapped(object sender, EventArgs e)
        {
            FrequencySelectionPage frequencySelectionPage = new FrequencySelectionPage(selector, selectedFrequency);

            await Navigation.PushAsyncSingle(frequencySelectionPage, false);
        }

        public void ClearError()
        {
            validation.IsVisible = false;
            validation.Text = string.Empty;

            validationIcon.IsVisible = false;
            validationIcon.Text = string.Empty;
        }

        /// <summary>
        /// Makes both the icon and the message visible with the given texts; ClearError hides them
        /// and empties both.
        /// </summary>
        public void SetError(string icon, string error)
        {
            validation.IsVisible = true;
            validation.Text = error;

            validationIcon.IsVisible = true;
            validationIcon.Text = icon;
        }
    }
}
