/*
 * List cell for one transaction: a single auto-height grid row with date, detail, amount and
 * red-bar columns, wrapped in a white stack with a 10-unit left inset. The column views bind to
 * the cell's binding context, so one cell template serves every item in the list.
 */
using Xamarin.Forms;
namespace RalreLia.Transactions
{
    public class TransactionViewCell : ViewCell
    {
        public TransactionViewCell()
        {

            // Column widths are fixed fractions of App.ScreenSize.Width: 15, 42, 32 and 1 per
            // cent, 90 per cent in all. For a width of 400 this gives 60, 168, 128 and 4.
            Grid contentView = new Grid
            {
                RowDefinitions = new RowDefinitionCollection(),
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition{ Width = new GridLength(App.ScreenSize.Width * 15/100)},
                    new ColumnDefinition{ Width = new GridLength(App.ScreenSize.Width * 42 /100)},
                    new ColumnDefinition{ Width = new GridLength(App.ScreenSize.Width * 32 /100)},
                    new ColumnDefinition{ Width = new GridLength(App.ScreenSize.Width * 1 /100)},
                },
            };
            // An Auto height lets the row grow to fit its tallest column, such as a wrapped
            // description.
            RowDefinition rowDefinition = new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) };
            contentView.RowDefinitions.Add(rowDefinition);

            TransactionDateColumn transactionDateColumn = new TransactionDateColumn();

            // Its minimum width matches its 42 per cent column, the same share as its grid slot.
            TransactionDetailColumn transactionDetailColumn = new TransactionDetailColumn
            {
                MinimumWidthRequest = App.ScreenSize.Width * 42 / 100
            };

            TransactionAmountColumn transactionAmountColumn = new TransactionAmountColumn
            {
            };

            // A 2-wide, 60-high red stripe at the row's right edge, shown only when the item's
            // IsRedBarVisible is true.
            BoxView bx = new BoxView
            {
                Color = Color.FromHex(ColorResources.RejectedRed),
                WidthRequest = 2,
                HeightRequest = 60,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // The stack gives the stripe a parent that fills column 3, while EndAndExpand pushes
            // the stripe to its right side.
            StackLayout TransactionRedBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MinimumWidthRequest = 3
            };
            TransactionRedBar.Children.Add(bx);
            bx.SetBinding(VisualElement.IsVisibleProperty, "IsRedBarVisible");

            contentView.Children.Add(transactionDateColumn, 0, 0);
            contentView.Children.Add(transactionDetailColumn, 1, 0);
            contentView.Children.Add(transactionAmountColumn, 2, 0);
            contentView.Children.Add(TransactionRedBar, 3, 0);

            // Outer white stack with 10 units of left padding in front of the grid; it becomes the
            // cell's View.
            StackLayout sl = new StackLayout
            {
                Padding = new Thickness(10, 0, 0, 0),
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            sl.Children.Add(contentView);

            View = sl;
        }
    }
}
