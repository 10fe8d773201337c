/*
 * Shows photo tips as a scrolling page. It has labelled sample images of the check front and
 * endorsed back, and a green guide note that opens the mobile deposit guide in a SytadorWebPage
 * when tapped. The Done toolbar item closes the page with PopAsync, which returns to the previous
 * page on the navigation stack. The parent property holds the owning DepositsModalPage and raises
 * a change notice only when the value changes. Nothing in this class reads it.
 */
using System;

using Xamarin.Forms;

using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Services;
using Bank.Online.Deposits;

namespace RalreLia.Deposits
{
    public class DepositsInstructionsFullModal : ContentPage
    {
        DepositsModalPage _parent;
        public DepositsModalPage parent
        {
            get
            {
                return _parent;
            }
            set
            {
                // Skips the assignment and the notification when the same page is set again.
                if (Equals(_parent, value))
                    return;

                _parent = value;
                OnPropertyChanged("parent");
            }
        }

        public DepositsInstructionsFullModal()
        {
            Title = DepositsResources.PhotoTips;
            // The layout is built once here, so the content does not change while the page stays
            // open.
            Init();
        }

        private void Init()
        {

            var cancelButton = new AppToolbarItem {
                Text = AppResources.Done,
                StyleId = "DepositInstructionsDone"
            };
            cancelButton.BlockingClicked += Cancel_Clicked;
            ToolbarItems.Add(cancelButton);

            // The scroll view lets the two full-width sample images and their text scroll when
            // they are taller than the screen.
            var promptExamples = new ScrollView
            {
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var scroller = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 15,
                Spacing = 10
            };

            promptExamples.Content = scroller;

            var frontOfCheckLabel = new AppLabel { Text = DepositsResources.DepositInstructionsFront };
            // AspectFit scales the image to the available width and keeps all of it visible.
            var frontOfCheckImage = new Image
            {
                Source = Constants.CheckFrontImage,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            scroller.Children.Add(frontOfCheckLabel);
            scroller.Children.Add(frontOfCheckImage);

            var backOfCheckLabel = new AppLabel { Text = DepositsResources.DepositInstructionsBack };
            var backOfCheckImage = new Image
            {
                Source = Constants.CheckBackEndorseImage,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            scroller.Children.Add(backOfCheckLabel);
            scroller.Children.Add(backOfCheckImage);

            var guideLabel = new AppLabel {
                Text = DepositsResources.DepositUserGuideNote,
                TextColor = StyleHelper.ButtonGreen
            };

            var gestureRecog = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            gestureRecog.Tapped += Guide_Tapped;

            scroller.Children.Add(guideLabel);
            // Only taps on the guide note open the guide. The rest of the page has no tap
            // handling.
            guideLabel.GestureRecognizers.Add(gestureRecog);

            Content = promptExamples;
        }

        private async void Guide_Tapped(object sender, EventArgs e)
        {
            var guidePage = new SytadorWebPage(DepositsResources.UserGuide, Constants.MobileDepositGuide, false);
            // PushAsyncSingle puts the guide on the same navigation stack, so its back button
            // returns here.
            await Navigation.PushAsyncSingle(guidePage, true);
        }

        private async void Cancel_Clicked(object sender, System.EventArgs e)
        {
            // Pops instead of dismissing a modal, so this page must have been pushed onto a
            // navigation stack.
            await Navigation.PopAsync();
        }
    }
}
