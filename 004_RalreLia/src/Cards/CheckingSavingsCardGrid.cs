/*
 * Lays out a two-column table of checking and savings accounts. It starts with a black title bar
 * spanning both columns and a coloured heading row. After that it adds one row per account, with
 * the mask and nickname on the left and the formatted balance plus a disclosure image on the
 * right. Rows are appended one at a time, and each cell is placed at the index of the row just
 * added, so the order of every RowDefinitions.Add and Children.Add pair matters.
 */
using Bank.Online.Accounts;
using System;
using RalreLia.Cards;
using Xamarin.Forms;

namespace RalreLia.Cards
{
    public class CheckingSavingsCardGrid : Grid
    {
        public CheckingSavingsCardGrid(BankAccountCollection accounts, double parentWidth)
        {
            Padding = 0;
            RowSpacing = 0;
            ColumnSpacing = 0;
            MinimumWidthRequest = parentWidth;
            RowDefinitions = new RowDefinitionCollection();
            ColumnDefinitions = new ColumnDefinitionCollection();
            // GridLength(double) defaults to absolute units, so a parentWidth of 320 gives two
            // fixed columns of 160 each.
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(parentWidth / 2) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(parentWidth / 2) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(48, GridUnitType.Absolute) });
            StackLayout stLayout = new StackLayout
            {
                Padding = new Thickness(10),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical,
                WidthRequest = parentWidth,
                HeightRequest = 48,
                BackgroundColor = Color.Black
            };
            stLayout.Children.Add(new Label { Text = "Checking & Savings", TextColor = Color.White, FontSize = 18, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand });
            // This uses Children.Add(view, left, right, top, bottom), spanning columns 0 up to
            // ColumnDefinitions.Count (2) in row 0. It therefore has to run after both columns are
            // defined, or the title would not span the full width.
            Children.Add(stLayout, 0, ColumnDefinitions.Count, 0, 1);
            // The heading row becomes row index 1, at 24 units high.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(24, GridUnitType.Absolute) });
            StackLayout nameStack = new StackLayout
            {
                Padding = new Thickness(10),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical,
                WidthRequest = parentWidth / 2,
                HeightRequest = 24,
                BackgroundColor = Color.FromHex("33ccff")
            };
            nameStack.Children.Add(new Label { Text = "Amount", TextColor = Color.White, FontSize = 12, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand });
            // Here the Add(view, column, row) form places the heading in column 0 of row 1.
            Children.Add(nameStack, 0, 1);

            StackLayout balStack = new StackLayout
            {
                Padding = new Thickness(10),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical,
                WidthRequest = parentWidth / 2,
                HeightRequest = 24,
                BackgroundColor = Color.FromHex("33ccff")
            };
            balStack.Children.Add(new Label { Text = "Available Balance", TextColor = Color.White, FontSize = 12, HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand });
            // The right heading goes in column 1 of the same row 1.
            Children.Add(balStack, 1, 1);
            // An empty collection leaves only the title and heading rows, 48 + 24 = 72 units tall.
            foreach (BankAccount a in (BankAccountCollection)accounts)
            {
                // Each account adds a 48-unit row. With three accounts the rows are indices 2, 3
                // and 4, and the grid is 72 + 144 = 216 tall.
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(48, GridUnitType.Absolute) });
                StackLayout namestack = new StackLayout
                {
                    Padding = new Thickness(10),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Vertical,
                    WidthRequest = parentWidth / 2,
                    HeightRequest = 48,
                    BackgroundColor = Color.White
                };
                namestack.Children.Add(new Label { Text = a.Mask, TextColor = Color.Black, FontSize = 14, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand });

                // The nickname is prefixed with two spaces, so it shows slightly indented beneath
                // the mask.
                namestack.Children.Add(new Label { Text = string.Format("  {0}", a.Nickname), TextColor = Color.Black, FontSize = 12, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand });
                // RowDefinitions.Count - 1 is the index of the row added at the top of this
                // iteration. Moving this line before that Add would put the cell on the previous
                // row.
                Children.Add(namestack, 0, RowDefinitions.Count - 1);

                StackLayout amountstack = new StackLayout
                {
                    Padding = new Thickness(10),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    WidthRequest = parentWidth / 2,
                    HeightRequest = 48,
                    BackgroundColor = Color.White
                };
                amountstack.Children.Add(new Label { Text = a.FormattedBalance, TextColor = Color.Black, FontSize = 14, HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand });
                // Because the stack is horizontal, the image is added after the balance label and
                // sits to its right.
                amountstack.Children.Add(new Image { Source = Constants.DisclosureIndicatorImage });
                // The balance cell goes in column 1 of the same row as its name cell.
                Children.Add(amountstack, 1, RowDefinitions.Count - 1);
            }
        }
    }
}
