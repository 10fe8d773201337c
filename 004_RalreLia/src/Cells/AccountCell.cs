/*
 * Builds a list row for one account: a grid shows the masked account and balance on the first row,
 * the nickname and a fixed available-balance caption on the second, and a selection mark in a
 * narrow right column. Two overlaid marks bind to the item's IsSelected, one directly and one
 * through InvertBoolenConverter, so the pair switches with the item's state. They are kept in
 * fields so OnTapped can change them after construction, and a thin separator line sits under the
 * grid.
 */
using RalreLia.Helpers;
using static RalreLia.Helpers.AccountsHelper;
using Xamarin.Forms;
using RalreLia.CustomRenderers;
using RalreLia.Config;

namespace RalreLia.Cells
{
    public class AccountCell : ViewCell
    {
        FontAwesome5Label checkmark;
        FontAwesome5Label selectedCheckmark;

        public AccountCell()
        {
            // The two rows are equal. The two star columns split what the fixed 30-unit mark
            // column leaves in a 4:3 ratio, so 210 units left over gives 120 and 90.
            var mainView = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = { new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },},
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(30) },
                },
                Padding = new Thickness(15, 17, 15, 17),
                RowSpacing = 0,
            };

            var maskLabel = new AppLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = StyleHelper.SelectionScreenPrimaryItem,
                VerticalOptions = LayoutOptions.Center
            };
            // The bound Mask value goes through the AccountMaskOverview resource as a format
            // string before it is displayed.
            maskLabel.SetBinding(Label.TextProperty, new Binding("Mask", stringFormat: AccountResources.AccountMaskOverview));
            mainView.Children.Add(maskLabel, 0, 0);

            var balanceLabel = new AppLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = StyleHelper.SelectionScreenPrimaryItem,
                VerticalOptions = LayoutOptions.Center
            };
            mainView.Children.Add(balanceLabel, 1, 0);
            balanceLabel.SetBinding(Label.TextProperty, new Binding("FormattedBalance"));

            var nicknameLabel = new AppLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = StyleHelper.SelectionScreenSecondaryLabel,
                VerticalOptions = LayoutOptions.Center
            };
            nicknameLabel.SetBinding(Label.TextProperty, "Nickname");
            mainView.Children.Add(nicknameLabel, 0, 1);

            // This caption is fixed text, not bound, so it reads the same for every account.
            mainView.Children.Add(new AppLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Text = AccountResources.AvailableBalance,
                Style = StyleHelper.SelectionScreenSecondaryLabel,
                VerticalOptions = LayoutOptions.Center
            }, 1, 1);

            // Shown while the item is not selected; only this mark sets the regular font family.
            checkmark = new FontAwesome5Label
            {
                Text = "\uF111",
                FontFamily = "FontAwesome5Regular",
                FontSize = 24,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromHex(ColorResources.VeryLightGrayLine)
            };

            // Shown while the item is selected. No FontFamily is set here, unlike the unselected
            // mark.
            selectedCheckmark = new FontAwesome5Label
            {
                Text = "\uF058",
                FontSize = 24,
                TextColor = StyleHelper.ButtonGreen,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            checkmark.SetBinding(VisualElement.IsVisibleProperty, "IsSelected",
                converter: new InvertBoolenConverter());
            selectedCheckmark.SetBinding(VisualElement.IsVisibleProperty, "IsSelected");

            // Both marks take column 2 across rows 0 and 1 (left 2, right 3, top 0, bottom 2), so
            // they stack in the same cell and the visible one fills the spot.
            mainView.Children.Add(checkmark, 2, 3, 0, 2);
            mainView.Children.Add(selectedCheckmark, 2, 3, 0, 2);

            // The 0.5-high BoxView under the grid gives each row a separator, and zero spacing
            // keeps the line flush against the grid.
            View = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = 0,
                Orientation = StackOrientation.Vertical,
                Children = {
                    mainView,
                    new BoxView { HeightRequest = .5, Color = Color.FromHex(ColorResources.LineSeparator) }
                }
            };
        }

        /// <summary>
        /// A tap sets the selected mark directly. Setting IsVisible directly replaces the binding,
        /// so the IsSelected bindings are applied again and the marks keep following the bound
        /// item, including when a tap selects a different item.
        /// </summary>
        protected override void OnTapped()
        {
            base.OnTapped();
            selectedCheckmark.IsVisible = true;
            checkmark.IsVisible = false;
            checkmark.SetBinding(VisualElement.IsVisibleProperty, "IsSelected",
                converter: new InvertBoolenConverter());
            selectedCheckmark.SetBinding(VisualElement.IsVisibleProperty, "IsSelected");
        }
    }
}
