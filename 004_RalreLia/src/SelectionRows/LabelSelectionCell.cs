/*
 * Builds a tappable row with a single label and, for radio rows, a checkbox glyph at the right
 * end. The cell keeps no selection state itself. A tap only raises Selected, and the Checkbox is
 * never changed here after it is created.
 */
using System;
using Syncfusion.XForms.Buttons;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.SelectionRows
{
    public class LabelSelectionCell : StackLayout
    {
        /// <summary>
        /// Null unless the cell was built with radioOption set.
        /// </summary>
        public FontAwesome5Label Checkbox;
        public event EventHandler Selected;

        public LabelSelectionCell(string labelText, bool radioOption, string automationId = null)
        {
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

            labelLayout.Children.Add(label);

            layout.Children.Add(labelLayout);

            parent.Children.Add(layout);
            Children.Add(parent);

            if (radioOption)
            {
                // Drawn in the regular FontAwesome 5 face at size 24, in dark gray.
                Checkbox = new FontAwesome5Label
                {
                    Text = "\uF111",
                    FontFamily = "FontAwesome5Regular",
                    HorizontalOptions = LayoutOptions.End,
                    FontSize = 24,
                    TextColor = Color.FromHex(ColorResources.DarkGrayText)
                };

                parent.Children.Add(Checkbox);
            }

            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.NumberOfTapsRequired = 1;

            // Raises Selected with null event args. With no subscribers, the tap does nothing.
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                if (Selected != null)
                {
                    Selected(this, null);
                }
            };
            parent.GestureRecognizers.Add(tapGestureRecognizer);
        }
    }
}
