/*
 * Builds a labelled row for choosing a date from today up to one year ahead, and passes each
 * chosen date to an IDateSelector. The row also has an inline validation line and an optional
 * cut-off message. The platform decides the path. On Android the picker raises DateSelected and
 * becomes visible once used. On iOS the picker stays hidden, a label shows the formatted date, and
 * the selector is told when the picker loses focus. A tap on the row raises Selected, hides any
 * placeholder and then focuses the picker.
 */
using System;
using System.Threading.Tasks;
using Syncfusion.XForms.Buttons;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.SelectionRows
{
    /// <summary>
    /// Fulfils IValidate through SetError and ClearError, which show or clear the icon and message
    /// of the validation line.
    /// </summary>
    public class DateSelectionCell : StackLayout, IValidate
    {
        /// <summary>
        /// Its Date is the value sent to the selector; on iOS it is never shown and iOSdate mirrors
        /// its value as text.
        /// </summary>
        internal ExtendedDatePicker date;
        AppLabel validation;
        /// <summary>
        /// Created, hidden, only when the cell is built with showPaymentOptions; null otherwise.
        /// </summary>
        internal AppLabel deliverByDate;
        FontAwesome5Label validationIcon;
        IDateSelector selector;
        /// <summary>
        /// Created only for radio rows and null otherwise; this class never changes it after adding
        /// it to the row.
        /// </summary>
        internal FontAwesome5Label Checkbox;
        /// <summary>
        /// Non-null only when non-empty placeholder text was given; hidden on the first tap or date
        /// choice.
        /// </summary>
        public AppLabel placeholder;
        StackLayout pastCutOffMessage;
        FontAwesome5Label icon;
        AppLabel message;
        public event EventHandler Selected;
        /// <summary>
        /// Non-null only on iOS, so later null checks on it also tell the platforms apart.
        /// </summary>
        AppLabel iOSdate;
        public BoxView Border;

        /// <summary>
        /// showPaymentOptions becomes the flag that shows the cut-off message at start and adds the
        /// deliver-by label; a null automationId leaves the cell's AutomationId unset.
        /// </summary>
        public DateSelectionCell(string labelText, string placeHolderText, IDateSelector selector, bool radioOption = false, bool showPaymentOptions = false, bool showBottomBorder = true, string automationId = null)
        {
            this.selector = selector;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            Orientation = StackOrientation.Vertical;
            MinimumHeightRequest = Constants.MinHeight;
            Padding = new Thickness(5, 10, 5, 10);
            Spacing = 0;
            if (automationId != null)
            {
                AutomationId = automationId;
            }
            Init(labelText, placeHolderText, radioOption, showPaymentOptions);
        }

        /// <summary>
        /// Nests the views as cell, then a horizontal parent, then a vertical layout holding the
        /// label row, validation row and cut-off row, with the radio checkbox placed after layout
        /// inside parent.
        /// </summary>
        private void Init(string labelText, string placeHolderText, bool radioOption, bool showDeliverByDate)
        {
            StackLayout parent = new StackLayout() { HorizontalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Horizontal
            };
            StackLayout layout = new StackLayout()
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

            // Starts visible only when showDeliverByDate is set; ShowHidePastCutOff changes its
            // visibility later.
            pastCutOffMessage = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0, 15, 0),
                IsVisible = showDeliverByDate
            };

            icon = new FontAwesome5Label()
            {
                Text = "\uF05A",
                TextColor = Color.FromHex(ColorResources.GrayText),
                FontSize = 10
            };

            message = new AppLabel()
            {
                Text = PaymentResources.PastCutOff,
                HorizontalOptions = LayoutOptions.Start,
                Style = StyleHelper.InputScreenHintText
            };

            pastCutOffMessage.Children.Add(icon);
            pastCutOffMessage.Children.Add(message);

            AppLabel label = new AppLabel()
            {
                Text = labelText,
                HorizontalOptions = LayoutOptions.Start,
                Style = StyleHelper.InputScreenLabel
            };

            FontAwesome5Label materialCalendar = new FontAwesome5Label()
            {
                Text = "\uF133",
                TextColor = StyleHelper.ButtonGreen
            };

            // The bounds are fixed when the cell is built, so a cell kept past midnight still
            // allows the previous day.
            date = new ExtendedDatePicker
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Format = "M/d/yyyy",
                MinimumDate = DateTime.Today,
                MaximumDate = DateTime.Today.AddYears(1),

                WidthRequest = 160
            };

            // Only Android subscribes to DateSelected; on iOS a choice reaches the selector only
            // through the Unfocused handler below.
            if (Device.RuntimePlatform == Device.Android)
            {
                date.DateSelected += Date_DateSelected;
            }

            date.Unfocused += Date_Focused;

            labelLayout.Children.Add(label);
            labelLayout.Children.Add(materialCalendar);
            labelLayout.Children.Add(date);

            // On iOS the picker is hidden and a label stands in for it, filled with the picker's
            // current date in the same M/d/yyyy format.
            if(Device.RuntimePlatform == Device.iOS)
            {
                date.IsVisible = false;

                iOSdate = new AppLabel()
                {
                    Text = date.Date.ToString("M/d/yyyy"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    Style = StyleHelper.InputScreenInputText
                };

                labelLayout.Children.Add(iOSdate);
            }
            

            // Empty text adds no placeholder. The text must not be null, because Length is read
            // directly. With a placeholder, the picker starts hidden on every platform.
            if (placeHolderText.Length > 0)
            {
                placeholder = new AppLabel()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    Text = placeHolderText,
                    Style = StyleHelper.InputScreenInputText
                };

                labelLayout.Children.Add(placeholder);
                date.IsVisible = false;
            }

            StackLayout validationLayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0, 15, 0)
            };

            layout.Children.Add(labelLayout);
            layout.Children.Add(validationLayout);
            layout.Children.Add(pastCutOffMessage);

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

            parent.Children.Add(layout);
            validationLayout.Children.Add(validationIcon);
            validationLayout.Children.Add(validation);
            

            Children.Add(parent);

            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.NumberOfTapsRequired = 1;

            // Raises Selected first so listeners react before the picker opens, reveals the picker
            // on Android, hides the placeholder, then focuses the picker.
            tapGestureRecognizer.Tapped += async (sender, e) =>
            {
                if(Selected != null)
                {
                    Selected(this, null);
                }

                if (Device.RuntimePlatform == Device.Android)
                {
                    date.IsVisible = true;
                }

                if(placeholder != null)
                {
                    placeholder.IsVisible = false;
                }

                // The focus call runs 10 ms after the visibility changes above rather than in the
                // same step.
                await Task.Delay(10);
                date.Focus();
            };

            if(radioOption)
            {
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

            if (showDeliverByDate)
            {
                deliverByDate = new AppLabel()
                {
                    IsVisible = false,
                    Style = StyleHelper.InputScreenInputText,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End
                };

                validationLayout.Children.Add(deliverByDate);
            }

            // The same recognizer is attached to the iOS label and to parent, so a tap on either
            // runs the one handler.
            if (iOSdate != null)
            {
                iOSdate.GestureRecognizers.Add(tapGestureRecognizer);
            }
            parent.GestureRecognizers.Add(tapGestureRecognizer);
        }

        /// <summary>
        /// Attached to Unfocused, so it runs when the picker loses focus. On iOS it first copies
        /// the picker's date into the label. It returns early only if the event reports focus.
        /// Otherwise it sends the date to the selector and swaps the placeholder for the picker on
        /// Android.
        /// </summary>
        void Date_Focused(object sender, FocusEventArgs e)
        {
            var datePicker = (ExtendedDatePicker)sender;

            if (Device.RuntimePlatform == Device.iOS)
            {
                if(iOSdate != null)
                {
                    iOSdate.IsVisible = true;
                    iOSdate.Text = datePicker.Date.ToString("M/d/yyyy");
                }
                if(e.IsFocused) return;
            }

            selector.SelectDate(datePicker.Date);

            if (placeholder != null)
            {
                placeholder.IsVisible = false;
            }

            if(Device.RuntimePlatform == Device.Android)
            {
                datePicker.IsVisible = true;
            }
        }

        /// <summary>
        /// Android only. It copies the new date back into the picker, sends it to the selector and
        /// hides the placeholder. Because iOSdate is null on Android, the else branch makes the
        /// picker itself visible.
        /// </summary>
        void Date_DateSelected(object sender, DateChangedEventArgs e)
        {
            date.Date = e.NewDate;
            selector.SelectDate(date.Date);

            if (placeholder != null)
            {
                placeholder.IsVisible = false;
            }

            if (iOSdate != null)
            {
                iOSdate.IsVisible = true;
                iOSdate.Text = date.Date.ToString("M/d/yyyy");
            }
            else
            {
                date.IsVisible = true;
            }
            
        }

        /// <summary>
        /// Changing Date on the picker raises DateSelected when the value differs, so on Android
        /// this also reaches the selector.
        /// </summary>
        public void SetDate(DateTime selectedDate)
        {
            date.Date = selectedDate;
        }

        public void ClearError()
        {
            validation.IsVisible = false;
            validation.Text = string.Empty;

            validationIcon.IsVisible = false;
            validationIcon.Text = string.Empty;
        }

        public void SetError(string icon, string error)
        {
            validation.IsVisible = true;
            validation.Text = error;

            validationIcon.IsVisible = true;
            validationIcon.Text = icon;
        }

        /// <summary>
        /// Shows or hides the cut-off row and sets its look. asError picks the red colour and the
        /// alternate glyph; otherwise it uses gray and the default glyph.
        /// </summary>
        public void ShowHidePastCutOff(bool show, bool asError, DateTime? cutOffTime = null)
        {
            pastCutOffMessage.IsVisible = show;

            // The message is replaced only when a cut-off time is given; otherwise it keeps
            // whatever text it last had.
            if(cutOffTime.HasValue)
            {
                message.Text = string.Format(PaymentResources.PastCutOff, cutOffTime);
            }

            var textColor = asError ? Color.FromHex(ColorResources.RejectedRed) : Color.FromHex(ColorResources.GrayText);

            icon.TextColor = textColor;

            if (asError)
            {
                icon.Text = "\uF06A";
            }
            else
            {
                icon.Text = "\uF05A";
            }

            message.TextColor = textColor;
        }
    }
}
