/*
 * Builds a row with a label and a text entry for an optional memo. The entry's text goes to an
 * ITextSelector on every change and again when editing completes. Input is capped at 120
 * characters inside the change handler. A tap on the row's layout focuses the entry. A supplied
 * automationId is set on the entry rather than on the row.
 */
using System;
using System.Threading;
using Syncfusion.XForms.Buttons;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using Timer = System.Timers.Timer;
using Xamarin.Forms;

namespace RalreLia.SelectionRows
{
    public class MemoInputCell : StackLayout
    {
        public DoneEntry memo;
        FontAwesome5Label validation;

        ITextSelector selector;
        public BoxView Border;

        /// <summary>
        /// memoHeight becomes the entry's HeightRequest, 20 unless given.
        /// </summary>
        public MemoInputCell(string labelText, ITextSelector selector, string automationId = null, double memoHeight = 20)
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

            AppLabel label = new AppLabel()
            {
                Text = labelText,
                HorizontalOptions = LayoutOptions.Start,
                Style = StyleHelper.InputScreenLabel
            };

            memo = new DoneEntry
            {
                Placeholder = TransfersResources.Optional,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Keyboard = Keyboard.Text,
                HorizontalTextAlignment = TextAlignment.End,
                HeightRequest = memoHeight,
                EnableBackground = true,
                Style = StyleHelper.InputScreenHintInputText
            };
            if (automationId != null)
            {
                memo.AutomationId = automationId;
            }

            memo.Completed += Memo_Completed;
            memo.TextChanged += Memo_TextChanged;
            
            labelLayout.Children.Add(label);
            labelLayout.Children.Add(memo);

            StackLayout validationLayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0, 15, 0)
            };

            layout.Children.Add(labelLayout);
            layout.Children.Add(validationLayout);

            validation = new FontAwesome5Label
            {
                IsVisible = false,
                TextColor = Color.Red,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 10
            };

            validationLayout.Children.Add(validation);
            
            parent.Children.Add(layout);

            Children.Add(parent);

            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.NumberOfTapsRequired = 1;

            // The recognizer sits on layout, so a tap on the label also moves focus into the
            // entry.
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                memo.Focus();
            };
            layout.GestureRecognizers.Add(tapGestureRecognizer);
        }

        /// <summary>
        /// Pasting 130 characters sets Text to the first 120. That write raises this handler again,
        /// and that nested call passes the 120 characters on to the selector. The outer call then
        /// passes the same 120-character text.
        /// </summary>
        void Memo_TextChanged(object sender, TextChangedEventArgs e)
        {
            if(e.NewTextValue.Length >= 120)
            {
                ((ExtendedEntry)sender).Text = e.NewTextValue.Substring(0, 120);
            }

            // The sender is cast to ExtendedEntry, so this relies on the memo entry being an
            // ExtendedEntry.
            selector.setMemo((sender as ExtendedEntry).Text);
        }

        void Memo_Completed(object sender, EventArgs e)
        {
            // Sends the final text again when the user completes editing, even if it did not
            // change.
            selector.setMemo((sender as ExtendedEntry).Text);
        }
    }
}
