/*
 * Shows a preferences screen as a white grid of tappable rows, each with an icon, a title over a
 * message, and an arrow; the rows open debit card management and statements. The constructor sets
 * the title and an optional close toolbar item once. The grid is rebuilt and Content replaced each
 * time the page appears. The three cells of a row share one tap recogniser, which pushes the
 * target page only while this page is the root of its navigation stack.
 */
using System;
using Xamarin.Forms;
using RalreLia.CustomRenderers;
using RalreLia.DebitCards.Views;
using RalreLia.Helpers;

namespace RalreLia.Statements.Views
{
    public class PreferencesPage : ContentPage
    {
        /// <summary>
        /// Parameterless callback stored for a row and run when that row is tapped.
        /// </summary>
        private delegate void MenuAction();

        /// <summary>
        /// Replaced by a new grid on every BuildPage call; AddToGrid always writes into the current
        /// grid, so the grid must be assigned before rows are added.
        /// </summary>
        private Grid grid;
        /// <summary>
        /// Set only when the constructor receives bExitToolBar true; otherwise it stays null.
        /// </summary>
        private ExitNavigationToolbarItem exitItem;

        public PreferencesPage(bool bExitToolBar = true)
        {
            NavigationPage.SetBackButtonTitle(this, WesternUnionResources.BackButton);
            Title = PreferencesResources.PreferenceTitle;
            AutomationId = AutomationLabelResources.Preferences_Page_Title;
            if (bExitToolBar)
            {
                exitItem = new ExitNavigationToolbarItem(this, text: AppResources.Close);
                ToolbarItems.Add(exitItem);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Because the page is built here and not in the constructor, each return to this page
            // discards the old grid and recreates every row and tap handler.
            BuildPage();
        }

        private void BuildPage()
        {
            BackgroundColor = Color.FromHex(ColorResources.CardBorders);

            var outsideStack = new StackLayout
            {
                BackgroundColor = Color.FromHex(ColorResources.CardBorders),
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };

            // parentPage is this page, so the grid assigned here is the same field that AddToGrid
            // fills and that is added to the stack below.
            PreferencesPage parentPage = this;
            parentPage.grid = new Grid
            {
                Padding = new Thickness(10),
                ColumnSpacing = 5,
                RowSpacing = 15,
                BackgroundColor = Color.FromHex(ColorResources.White)
            };

            // Only row 0 is defined, and its height is Auto; AddToGrid places content from row 1
            // onward, so row 0 holds nothing.
            parentPage.grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Icon column sized to content, text column taking the remaining width, and arrow
            // column sized to content; AddToGrid fills them as columns 0, 1 and 2.
            parentPage.grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            parentPage.grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            parentPage.grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

            // The post-increment puts debit cards in row 1 and statements in row 2.
            int iRow = 1;
            AddToGrid(iRow++, AppResources.DebitCardManagement, PreferencesResources.DebitCardsMessage,
                              new MenuAction(LaunchDebitCardManagement), Constants.SVGDebitCard,
                              automationIdForTitle: AutomationLabelResources.Preferences_ManageDebitCardsOption_Title,
                              automationIdForMessage: AutomationLabelResources.Preferences_ManageDebitCardsOption_Message);

            AddToGrid(iRow++, AppResources.StatementsMenuAndTitle, PreferencesResources.StatementsMessage,
                                          new MenuAction(LaunchStatements), Constants.SVGStatements,
                                          automationIdForTitle: AutomationLabelResources.Preferences_StatementsOption_Title,
                                          automationIdForMessage: AutomationLabelResources.Preferences_StatementsOption_Message);

            outsideStack.Children.Add(grid);

            Content = outsideStack;
        }

        /// <summary>
        /// Fills one grid row across all three columns and gives every cell the same tap handler;
        /// grid must already be assigned.
        /// </summary>
        private void AddToGrid(int iRow, string sTitle, string sMessage, MenuAction menuAction,
                               string menuImageSource = "", string automationIdForTitle = null, string automationIdForMessage = null)
        {
            // Action Icon
            var rowImage = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Padding = new Thickness(5, 0),
            };

            // An empty or whitespace source leaves the icon cell as an empty padded stack, which
            // still receives taps.
            if (!string.IsNullOrWhiteSpace(menuImageSource))
            {
                rowImage.Children.Add(new Image()
                {
                    Source = menuImageSource
                });
            }

            grid.Children.Add(rowImage, 0, iRow);

            // Description
            var rowText = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };

            rowText.Children.Add(new AppLabel()
            {
                Text = sTitle,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = StyleHelper.MoreMenuItems,
                AutomationId = automationIdForTitle
            });

            rowText.Children.Add(new AppLabel()
            {
                Text = sMessage,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = StyleHelper.MoreMenuItemsSmall,
                AutomationId = automationIdForMessage
            });

            grid.Children.Add(rowText, 1, iRow);

            // Right arrow
            var rowArrow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(10, 0, 0, 0),
                Children =
                {
                    new Image()
                    {
                        Source = Constants.DebitCardGo
                    }
                }
            };

            var tapGestureRecogniser = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tapGestureRecogniser.Tapped += (sender, e) =>
            {
                // Only allow launch from the first page
                if (Navigation.NavigationStack.Count <= 1)
                {
                    // The null-conditional call makes a row with no action tappable but inert.
                    menuAction?.Invoke();
                }
            };

            // One recogniser instance is shared by the three cells, so a tap anywhere in the row
            // runs the same handler.
            rowImage.GestureRecognizers.Add(tapGestureRecogniser);
            rowText.GestureRecognizers.Add(tapGestureRecogniser);
            rowArrow.GestureRecognizers.Add(tapGestureRecogniser);

            grid.Children.Add(rowArrow, 2, iRow);
        }

        private void LaunchStatements()
        {
            LaunchMenuPage(new StatementsPage());
        }

        private void LaunchDebitCardManagement()
        {
            LaunchMenuPage(new DebitCardMainManagePage());
        }

        /// <summary>
        /// Pushes with animation onto this page's navigation stack; the method is async void, so
        /// callers cannot await it.
        /// </summary>
        private async void LaunchMenuPage(Page launchPage)
        {
            await Navigation.PushAsyncSingle(launchPage, true);
        }

        private void CloseMenu()
        {
            // Relies on exitItem, which exists only if the page was built with bExitToolBar true.
            exitItem.DoneCommand(this);
        }
    }
}
