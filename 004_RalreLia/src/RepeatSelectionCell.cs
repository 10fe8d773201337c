/*
 * Builds a tappable form row that shows a repeat-schedule summary and opens
 * RepeatScheduleSelectionPage to edit it. The TaskScheduleRequest and IRepeatSelector given to the
 * constructor are kept by reference and handed, together with this cell, to a new page on each
 * tap; this class never reads them itself. The public selection label lets other code holding the
 * cell change the summary text. SetError and ClearError show or hide the inline icon and message.
 */
namespace RalreLia
{

    using CustomRenderers;
    using Helpers;
    using Bank.Online.Scheduling;
    using RalreLia.Pages.Shared;
    using Xamarin.Forms;
    using System;

    namespace SelectionRows
    {
        public class RepeatSelectionCell : StackLayout, IValidate
        {
            Label validation;
            FontAwesome5Label validationIcon;
            /// <summary>
            /// Public, unlike the selection labels of the other cells, so the summary starts as
            /// detailText and can be rewritten from outside.
            /// </summary>
            public Label selection;
            /// <summary>
            /// The same instance goes to every page opened from this cell.
            /// </summary>
            TaskScheduleRequest task;
            IRepeatSelector selector;
          
            public RepeatSelectionCell(string labelText, string detailText, TaskScheduleRequest task, IRepeatSelector selector, string automationId = null)
            {
                this.task = task;
                this.selector = selector;

                // The id goes on the whole cell here, whereas the payee row puts it on its label
                // and the number row on its entry.
                if (automationId != null)
                {
                    this.AutomationId = automationId;
                }

                Init(labelText, detailText);
            }

            void Init(string labelText, string detailText)
            {
                StackLayout cell = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical
                };

                this.HorizontalOptions = LayoutOptions.FillAndExpand;
                this.Orientation = StackOrientation.Horizontal;
                this.MinimumHeightRequest = Constants.MinHeight;
                this.Padding = new Thickness(5, 10, 5, 10);
                this.Spacing = 0;

                StackLayout row = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Horizontal };

                StackLayout navRow = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Vertical, Padding = new Thickness(10, 0, 15, 0) };

                AppLabel label = new AppLabel()
                {
                    Text = labelText,
                    HorizontalOptions = LayoutOptions.Start,
                    Style = StyleHelper.InputScreenLabel
                };

                // Starts as detailText in the hint style; nothing in this class changes it
                // afterwards.
                selection = new AppLabel()
                {
                    Text = detailText,
                    Style = StyleHelper.InputScreenHintText,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };

                navRow.Children.Add(label);
                navRow.Children.Add(selection);

                StackLayout validationRow = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(10, 0, 15, 0)

                };

                row.Children.Add(navRow);
                row.Children.Add(validationRow);

                validationIcon = new FontAwesome5Label()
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
                    TextColor = Color.FromHex(ColorResources.RejectedRed),
                    FontSize = 10,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };

                cell.Children.Add(row);

                validationRow.Children.Add(validationIcon);
                validationRow.Children.Add(validation);

                this.Children.Add(cell);

                var navigateRow = new StackLayout
                {
                    Padding = new Thickness(0, 0, 10, 0),
                    HorizontalOptions = LayoutOptions.End,
                    Spacing = 0
                };

                var navigate = new FontAwesome5Label
                {
                    Text = "\uF054",
                    TextColor = Color.FromHex(ColorResources.VeryLightGray),
                    FontSize = 14
                };

                navigateRow.Children.Add(navigate);
                cell.Children.Add(navigateRow);

                var tap = new TapGestureRecognizer();
                tap.NumberOfTapsRequired = 1;
                tap.Tapped += NavigateTap_Tapped;

                // The recognizer is attached to row, not cell, so taps on navigateRow, which sits
                // in cell beside row, fall outside it.
                row.GestureRecognizers.Add(tap);
            }


            /// <summary>
            /// Builds a fresh page on every tap, passing this cell along with task and selector.
            /// </summary>
            async void NavigateTap_Tapped(object sender, EventArgs e)
            {
                var selection = new RepeatScheduleSelectionPage(task, selector, this);
                await Navigation.PushAsyncSingle(selection, false);
            }

            /// <summary>
            /// Hides and empties the icon and message shown by SetError.
            /// </summary>
            public void ClearError()
            {
                validation.IsVisible = false;
                validation.Text = string.Empty;
                validationIcon.IsVisible = false;
                validationIcon.Text = string.Empty;
            }

            /// <summary>
            /// Shows the icon and message together in the error colour.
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
}
