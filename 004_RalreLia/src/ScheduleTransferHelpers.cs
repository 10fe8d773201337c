/*
 * Static builders for the Xamarin.Forms pieces of the scheduled-transfer screens, plus string
 * formatters for account names, masked payee numbers and schedule frequencies. The label builders
 * apply a style, an optional fixed width, an optional automation id and an optional text binding.
 * The stack builders can tie IsVisible to a property path. Binding paths are resolved later
 * against whatever BindingContext the caller gives the view. The line builders return
 * one-unit-high dividers. The string helpers use only their arguments and the app's resource
 * strings.
 */
using System;
using Bank.Online.Scheduling;
using Xamarin.Forms;
using FFImageLoading.Forms;
using Bank.Online;
using RalreLia.CustomRenderers;
using Rg.Plugins.Popup.Services;


namespace RalreLia
{
    public static class ScheduleTransferHelpers
    {
        public static AppLabel CreatePrefixLabel(string sText, Style style, int iWidthRequest = 0)
        {
            AppLabel label = new AppLabel() {
                Text = sText,
                Style = style };
            // Any positive width sets both the minimum and the requested width, so the label holds
            // a fixed column width. A width of 0 or less leaves sizing to the layout.
            if (iWidthRequest > 0)
            {
                label.MinimumWidthRequest = iWidthRequest;
                label.WidthRequest = iWidthRequest;
            }
            label.VerticalTextAlignment = TextAlignment.Center;

            return label;
        }
        public static AppLabel CreateAccountLabel(string sBinding, string automationId = null)
        {
            AppLabel label = automationId != null
                ? new AppLabel() { AutomationId = automationId }
                : new AppLabel();
            // A null or whitespace path adds no binding, so the label's text stays unset until the
            // caller assigns it. The automation id is set only when one is given.
            if (!String.IsNullOrWhiteSpace(sBinding))
            {
                label.SetBinding(Label.TextProperty, sBinding);
            }
            label.VerticalTextAlignment = TextAlignment.Center;

            return label;
        }
        public static AppLabel CreateAccountLabel(string sBinding, Style style, string automationId = null)
        {
            AppLabel label = automationId != null
                ? new AppLabel() { Style = style, AutomationId = automationId }
                : new AppLabel() { Style = style };
            // Same as the overload above, but it applies the given style first.
            if (!String.IsNullOrWhiteSpace(sBinding))
            {
                label.SetBinding(Label.TextProperty, sBinding);
            }
            label.VerticalTextAlignment = TextAlignment.Center;

            return label;
        }
        public static StackLayout SpacerStack(int iSize = 20)
        {
            var stack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            // An empty horizontal stack with only a height, used as a vertical gap of iSize units.
            stack.HeightRequest = iSize;
            return stack;
        }
        public static StackLayout BuildVariableStack(string sVisibleBinding, params View[] children) {
            var stack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            // A null or empty path leaves the stack always visible. The children are added in the
            // order they are passed.
            if (!String.IsNullOrEmpty(sVisibleBinding))
            {
                stack.SetBinding(VisualElement.IsVisibleProperty, new Binding(sVisibleBinding, BindingMode.OneWay));
            }
            foreach (View view in children)
            {
                stack.Children.Add(view);
            }
            return stack;
        }
        public static BoxView GetLightGreenLine() {
            // The width is read from App.ScreenSize when the line is built, so a later change to
            // the screen size does not resize lines already created.
            BoxView line = new BoxView
            {
                Color = Color.FromHex(ColorResources.ActionItems),
                WidthRequest = App.ScreenSize.Width,
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            return line;
        }
        public static StackLayout TransferListHeader(View titleButton)
        {
            // Wraps the given title view in a padded, white, vertical stack so it sits as a list
            // header.
            StackLayout stack = new StackLayout()
            {
                Padding = new Thickness(20, 25, 20, 20),
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White
            };
            stack.Children.Add(titleButton);
            return stack;
        }
        /// <summary>
        /// Unlike the overload with children, this one binds IsVisible without checking the path,
        /// and it leaves the StackLayout's default orientation.
        /// </summary>
        public static StackLayout BuildVariableStack(string sVisibleBinding) {
            var stack = new StackLayout();
            stack.SetBinding(VisualElement.IsVisibleProperty, new Binding(sVisibleBinding, BindingMode.OneWay));
            
            return stack;
        }
        public static string GetAccountLabel(string nickname, string mask, int iSize=20) {
            // Truncate adds " .." to the cut text. For example, a 25-character nickname with iSize
            // 20 becomes its first 20 characters plus " .." before the mask is appended after a
            // space.
            nickname = nickname.Length > iSize
                ? nickname.Truncate(iSize)
                : nickname;

            string maskLabel = nickname + " " + mask;
            return maskLabel;
        }
        public static string GetPayeeAccount(string mask, int iSize = 10)
        {
            // The target width is raised to the full mask length before the mask is shortened. For
            // example, "123456789" with iSize 10 keeps "6789" and pads it to "xxxxxx6789". A
            // 12-character mask gives eight x's followed by its last four characters.
            if (iSize < mask.Length)
                iSize = mask.Length;
            if (mask.Length > 4)
                mask = mask.Remove(0, mask.Length - 4);

            return mask.PadLeft(iSize, 'x');
        }
        public static string GetFrequencyLabel(TaskScheduleRequest task)
        {
            // Only Weekly intervals 1 and 2 and Monthly intervals 1, 2, 3, 6 and 12 have labels.
            // Any other interval or frequency breaks out and returns an empty string. For example,
            // Monthly with interval 3 gives the quarterly text, and Weekly with interval 3 gives
            // "".
            switch (task.Frequency.Value)
            {
                case DateFrequency.Weekly:
                    if (task.Interval == 1)
                        return AppResources.FrequencyWeekly;
                    if (task.Interval == 2)
                        return AppResources.FrequencyBiWeekly;
                    break;
                case DateFrequency.Monthly:
                    if (task.Interval == 1)
                        return AppResources.FrequencyMonthly;
                    if (task.Interval == 2)
                        return AppResources.FrequencyBiMonthly;
                    if (task.Interval == 3)
                        return AppResources.FrequencyQuarterly;
                    if (task.Interval == 6)
                        return AppResources.FrequencySixMonths;
                    if (task.Interval == 12)
                        return AppResources.FrequencyYearly;
                    break;
            }
            return string.Empty;
        }
        public static BoxView GetGreyLine(double iWidth) {
            // Like GetLightGreenLine, but the caller supplies the width and the line uses the
            // lighter grey.
            BoxView line = new BoxView
            {
                Color = Color.FromHex(ColorResources.VeryLightGrayLine),
                WidthRequest = iWidth,
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            return line;
        }
        public static AppLabel GridColumnLabel(string sText, Style style, int iwidth = 0, string automationId = null)
        {
            // NoWrap keeps each column label on one line. The automation id and the fixed width
            // are applied only when they are given.
            AppLabel label = new AppLabel()
            {
                Text = sText,
                LineBreakMode = LineBreakMode.NoWrap,
                Style = style
            };
            if (automationId != null)
            {
                label.AutomationId = automationId;
            }
            if (iwidth > 0)
            {
                label.MinimumWidthRequest = iwidth;
                label.WidthRequest = iwidth;
            }
            return label;
        }
    }
}
