/*
 * Date column of a transaction row: the binding context's Occurred value is shown as an
 * abbreviated month above the day number. The nested converter produces the day text, and it
 * accepts only a DateTime source and a string target.
 */
using System;
using RalreLia.CustomRenderers;
using Xamarin.Forms;
using System.Globalization;

namespace RalreLia.Transactions
{
    public class TransactionDateColumn : StackLayout
    {
        public TransactionDateColumn()
        {
            Padding = new Thickness(1, 3);
            BackgroundColor = Color.White;
            Spacing = 0;
            Orientation = StackOrientation.Vertical;
            HorizontalOptions = LayoutOptions.StartAndExpand;
            VerticalOptions = LayoutOptions.CenterAndExpand;
            var DateMonth = new AppLabel
            {
                Style = StyleHelper.TransactionTableDatePending,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // The MMM format shows only the abbreviated month name, in the formatting culture.
            DateMonth.SetBinding(Label.TextProperty, "Occurred", stringFormat: "{0:MMM}");
            Children.Add(DateMonth);
            var DateDay = new AppLabel
            {
                Style = StyleHelper.TransactionTableDatePending,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // The converter outputs Day without padding, so day 7 shows as "7", not "07".
            DateDay.SetBinding(Label.TextProperty, new Binding("Occurred", converter: new DateDayStringConverter()));
            Children.Add(DateDay);
        }
        public class DateDayStringConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // A null Occurred reaches value.GetType() and throws there, before this check.
                if (value.GetType() != typeof(DateTime))
                {
                    throw new InvalidOperationException("The source must be a DateTime");
                }

                // Label.TextProperty is a string property, so this binding passes the check.
                if (targetType != typeof(string))
                {
                    throw new InvalidOperationException("The target must be a String");
                }

                return ((DateTime)value).Day.ToString();
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Label text only flows from source to view, so the reverse direction is never
                // needed here.
                throw new NotSupportedException();
            }
        }
    }
}
