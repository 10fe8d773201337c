/*
 * Builds a list-row cell that shows two bold, vertically centred labels side by side. A nickname
 * fills the flexible left column and a formatted balance sits in a fixed-width right column; both
 * are bound to properties of the row's binding context.
 */
using Xamarin.Forms;

namespace RalreLia.CustomRenderers
{
    public class AccountBalanceCellTemplate : ViewCell
    {
        public AccountBalanceCellTemplate()
        {
            var grid = new Grid {VerticalOptions = LayoutOptions.FillAndExpand};
            grid.RowDefinitions.Add(new RowDefinition {Height = GridLength.Auto});
            grid.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)});
            // The second column is always 200 units wide, so only the nickname column grows or
            // shrinks with the row width.
            grid.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(200)});

            var FormattedBalance = new AppLabel {VerticalTextAlignment = TextAlignment.Center, FontSize = 22, FontAttributes = FontAttributes.Bold};
            FormattedBalance.SetBinding(Label.TextProperty, nameof(FormattedBalance));

            var NickName = new AppLabel {VerticalTextAlignment = TextAlignment.Center, FontSize = 22, FontAttributes = FontAttributes.Bold};
            NickName.SetBinding(Label.TextProperty, "Nickname");

            grid.Children.Add(NickName, 0, 0);
            grid.Children.Add(FormattedBalance, 1, 0);
            View = grid;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }
    }
}
