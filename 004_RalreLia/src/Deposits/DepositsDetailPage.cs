/*
 * Shows the details of one deposit. The constructor sets the title, the back-button text and the
 * binding context, and OnAppearing builds the whole layout again on each appearance. Labels bind
 * by property name to the selected DepositsModel. A two-column grid holds the To, Date, Amount and
 * Status rows with a grey divider after Date. The status row includes a button that opens
 * DepositsViewCheckDetailsPage modally for the deposit's Oid. Because Content is replaced each
 * time, returning from that modal rebuilds the view.
 */
using System;
using Xamarin.Forms;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;

namespace RalreLia.Deposits
{
    public class DepositsDetailPage : ContentPage
    {
        /// <summary>
        /// Width of the first grid column, which is also passed to each prefix label.
        /// </summary>
        private const int iDetailSpacing = 70;
        private DepositsModel listItemSelected;
        /// <summary>
        /// Read when the page object is created. The second column is parentWidth - 100, so a width
        /// of 375 gives 275, plus 70 for the first column.
        /// </summary>
        private readonly double parentWidth = App.ScreenSize.Width;

        public DepositsDetailPage(DepositsModel listItemSelected)
        {

            this.Title = DepositsResources.DepositDetailTitle;
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);

            this.BackgroundColor = Color.White;
            this.listItemSelected = listItemSelected;

            // Bindings created in OnAppearing have no source of their own, so they resolve against
            // this model through the inherited context.
            this.BindingContext = this.listItemSelected;
        }

        /// <summary>
        /// Builds new views on every appearance instead of in the constructor, so each return to
        /// the page replaces Content.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            var textLabelSubmitted = new AppLabel()
            {
                Style = StyleHelper.TransactionDetailSubTextMedium,
                AutomationId = AutomationLabelResources.DepositsDetailPage_LabelSubmitted
            };
            textLabelSubmitted.SetBinding(Label.TextProperty, new Binding("SubmittedText"));

            textLabelSubmitted.VerticalTextAlignment = TextAlignment.Center;

            var textLabelTo = new AppLabel()
            {
                Style = StyleHelper.TransactionDetailPrimaryItem,
                AutomationId = AutomationLabelResources.DepositsDetailPage_LabelTo
            };
            textLabelTo.SetBinding(Label.TextProperty, new Binding("AccountNickName"));
            textLabelTo.VerticalTextAlignment = TextAlignment.Center;

            var textlabelDate = new AppLabel()
            {
                Style = StyleHelper.TransactionDetailPrimaryItem,
                AutomationId = AutomationLabelResources.DepositsDetailPage_LabelDate
            };
            // Formats as an abbreviated month name, a two-digit day and a four-digit year.
            textlabelDate.SetBinding(Label.TextProperty, new Binding("DepositDate", BindingMode.OneWay, stringFormat: "{0:MMM dd, yyyy}"));
            textlabelDate.VerticalTextAlignment = TextAlignment.Center;

            var textlabelAmount = new AppLabel()
            {
                Style = StyleHelper.TransactionDetailPrimaryItem,
                AutomationId = AutomationLabelResources.DepositsDetailPage_LabelAmount
            };
            // C2 is currency with two decimals in the current culture, so 1234.5 shows as
            // $1,234.50 under en-US.
            textlabelAmount.SetBinding(Label.TextProperty, new Binding("Amount", BindingMode.OneWay, stringFormat: "{0:C2}"));
            textlabelAmount.VerticalTextAlignment = TextAlignment.Center;

            var labelStatusText = new AppLabel()
            {
                AutomationId = AutomationLabelResources.DepositsDetailPage_LabelStatus
            };
            labelStatusText.SetBinding(Label.TextProperty, "DetailStatusText");
            // The style is bound as well as the text, so the model controls how the status looks.
            labelStatusText.SetBinding(Label.StyleProperty, "DetailStatusStyle");
            labelStatusText.VerticalTextAlignment = TextAlignment.Center;

            // The icon is chosen once from IsSuccessful when the view is built. It is not bound to
            // the model.
            var imageButton = StyleHelper.ImageButton(listItemSelected.IsSuccessful ? Constants.GreenViewCheckImage : Constants.RedViewCheckImage, "GreenViewCheckImage");
            imageButton.Style = StyleHelper.ButtonLabel;
            imageButton.BlockingClicked += async (sender, e) =>
            {
                // The details page is wrapped in a NavigationPage so the modal has its own
                // navigation bar.
                await Navigation.PushModalAsyncSingle(new NavigationPage(new DepositsViewCheckDetailsPage(listItemSelected.Oid)), App.IsAnimationEnabled);
            };

            var labelStatusDetailText = new AppLabel
            {
                Style = StyleHelper.TransactionDetailInReview
            };
            labelStatusDetailText.SetBinding(Label.TextProperty, "LongDetailStatusText");

            var detailRow = new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) };
            var detailRowLine = new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) };

            var grid = new Grid();

            grid.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(iDetailSpacing) },
                new ColumnDefinition { Width = new GridLength((parentWidth - 100)) },
            };

            grid.RowDefinitions = new RowDefinitionCollection();
            // Each value label is added with iGridRow++, which moves the next pair down one row.
            // This gives row 0 To, 1 Date, 2 divider, 3 Amount and 4 Status.
            int iGridRow = 0;
            grid.RowDefinitions.Add(detailRow);
            grid.Children.Add(ScheduleTransferHelpers.CreatePrefixLabel(DepositsResources.To, StyleHelper.TransactionDetailLabel, iDetailSpacing), 0, iGridRow);
            grid.Children.Add(textLabelTo, 1, iGridRow++);

            grid.RowDefinitions.Add(detailRow);
            grid.Children.Add(ScheduleTransferHelpers.CreatePrefixLabel(DepositsResources.Date, StyleHelper.TransactionDetailLabel, iDetailSpacing), 0, iGridRow);
            grid.Children.Add(textlabelDate, 1, iGridRow++);

            var boxViewForLine = ScheduleTransferHelpers.GetGreyLine(parentWidth);
            grid.RowDefinitions.Add(detailRowLine);
            grid.Children.Add(boxViewForLine, 0, iGridRow);
            // The divider sits in column 0 and spans both columns so it runs across the full row.
            Grid.SetColumnSpan(boxViewForLine, 2);

            // The divider is added without a post-increment, so the row counter moves here.
            iGridRow++;

            grid.RowDefinitions.Add(detailRow);
            grid.Children.Add(ScheduleTransferHelpers.CreatePrefixLabel(DepositsResources.AmountNoSign, StyleHelper.TransactionDetailLabel, iDetailSpacing), 0, iGridRow);
            grid.Children.Add(textlabelAmount, 1, iGridRow++);

            var horizontalStackV = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10
            };
            horizontalStackV.Children.Add(labelStatusText);
            horizontalStackV.Children.Add(imageButton);

            grid.RowDefinitions.Add(detailRow);
            grid.Children.Add(ScheduleTransferHelpers.CreatePrefixLabel(DepositsResources.Status, StyleHelper.TransactionDetailLabel, iDetailSpacing), 0, iGridRow);
            grid.Children.Add(horizontalStackV, 1, iGridRow++);

            // Top to bottom, the page shows the submitted text, the detail grid and the long
            // status text, with spacers between them.
            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 10,
                Padding = new Thickness(20, 10),
                Children = {
                    ScheduleTransferHelpers.SpacerStack(20),
                    textLabelSubmitted,
                    ScheduleTransferHelpers.SpacerStack(10),
                    grid,
                    ScheduleTransferHelpers.SpacerStack(15),
                    labelStatusDetailText
                }
            };

            Content = stackLayout;
        }
    }
}
