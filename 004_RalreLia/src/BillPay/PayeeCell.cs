/*
 * Builds one list row for a payee: the payee's NicknameOrName fills the wide left column, and two
 * icon labels sit in the same cell of the narrow right column. Their visibility is bound to the
 * row item's IsSelected value, one directly and one through a converter. Tapping the row sets both
 * visibilities by hand.
 */
using Xamarin.Forms;

using RalreLia.Controls;
using RalreLia.Helpers;
using RalreLia.Services;
using Bank.Online.Payments;
using RalreLia.SelectionRows;
using RalreLia.CustomRenderers;

using FFImageLoading.Transformations;
using Bank.Online.Scheduling;
using Bank.Online.Accounts;
using Bank.Online.Security;
using Rg.Plugins.Popup.Extensions;
using Enterprise;

namespace RalreLia.BillPay
{
    public class PayeeCell : ViewCell
    {
        /// <summary>
        /// Both labels are placed in column 1, row 0 of the grid, so they overlap and visibility
        /// decides which icon is seen.
        /// </summary>
        FontAwesome5Label checkmark, selectedCheckmark;
        public PayeeCell()
        {
            Height = 65;

            var dataCell = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = { new RowDefinition { Height = new GridLength(40, GridUnitType.Absolute) } },
                ColumnDefinitions = { new ColumnDefinition{Width = new GridLength(7, GridUnitType.Star)}, new ColumnDefinition{Width = new GridLength(1, GridUnitType.Star)} },
                Padding = new Thickness(15, 5)
            };

            var nameLabel = new AppLabel
            {
                FontSize = 14,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The path is resolved against the row's BindingContext, which the ListView sets to
            // the item the row shows.
            nameLabel.SetBinding(Label.TextProperty, "NicknameOrName");
            dataCell.Children.Add(nameLabel, 0, 0);

            checkmark = new FontAwesome5Label {
                Text = "\uF111",
                FontFamily = "FontAwesome5Regular" ,
                FontSize = 24,
                HorizontalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand

            };

            selectedCheckmark = new FontAwesome5Label
            {
                Text = "\uF058",
                FontSize = 24,
                TextColor = StyleHelper.ButtonGreen,
                HorizontalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand

            };


            // checkmark's visibility goes through AccountsHelper.InvertBoolenConverter, while
            // selectedCheckmark binds IsSelected directly.
            checkmark.SetBinding(VisualElement.IsVisibleProperty, "IsSelected",
                                        converter: new AccountsHelper.InvertBoolenConverter());

            selectedCheckmark.SetBinding(VisualElement.IsVisibleProperty, "IsSelected");

            dataCell.Children.Add(checkmark, 1, 0);
            dataCell.Children.Add(selectedCheckmark, 1, 0);

            
            View = dataCell;
        }

        /// <summary>
        /// The selected icon appears at once on tap, without waiting for the item's IsSelected to
        /// change and the bindings to update.
        /// </summary>
        protected override void OnTapped()
        {
            base.OnTapped();
            selectedCheckmark.IsVisible = true;
            checkmark.IsVisible = false;
        }
    }
}
