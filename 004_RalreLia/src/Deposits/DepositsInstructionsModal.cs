/*
 * Shows the instructions for photographing one side of a check before the camera opens. isFront
 * chooses the title, the instruction text and the sample image. The front variant adds a "do not
 * show" toggle that saves its state to Settings.DoNotShow. Next creates a CameraManager the first
 * time, passing the parent page and the side, then calls TakePicture, and later taps reuse the
 * same manager. parent must therefore be assigned before the first Next tap, because reassigning
 * it later does not change the reference the manager already holds.
 */
using System;

using Xamarin.Forms;

using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Services;
using Bank.Online.Deposits;

namespace RalreLia.Deposits
{
    public class DepositsInstructionsModal : ContentPage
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
                if (Equals(_parent, value))
                    return;

                _parent = value;
                OnPropertyChanged("parent");
            }
        }

        CameraManager manager;

        object _AVCaptureDevice;
        public object AVCaptureDevice
        {
            get
            {
                return _AVCaptureDevice;
            }
            private set
            {
                if (object.Equals(_AVCaptureDevice, value))
                    return;

                _AVCaptureDevice = value;
                OnPropertyChanged("AVCaptureDevice");
            }
        }

        bool IsFront;

        public DepositsInstructionsModal(bool isFront)
        {
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            IsFront = isFront;
            Title = IsFront ? DepositsResources.CaptureFrontTitle : DepositsResources.CaptureBackTitle;
            Init();
        }

        /// <summary>
        /// Starts false on every new page. Each toggle tap flips it and writes the new value to
        /// Settings.
        /// </summary>
        bool doNotShow = false;
        FontAwesome5Label check;
        private void Init()
        {
            var page = new StackLayout
            {
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 15
            };

            var instructionsLabel = new AppLabel
            {
                Text = IsFront ? DepositsResources.DepositInstructionsFront : DepositsResources.DepositInstructionsBack,
                Style = StyleHelper.ContentScreenParagraph
            };

            var image = new Image
            {
                Source = IsFront ? Constants.CheckFrontImage : Constants.CheckBackEndorseImage,
                Aspect = Aspect.AspectFit
            };

            page.Children.Add(instructionsLabel);
            page.Children.Add(image);

            // The toggle, the check label and its tap handler exist only for the front side, so
            // check is set whenever ToggleDoNot_Tapped can run.
            if (IsFront)
            {
                var doNotShowStackLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 5,
                    Padding = 10
                };

                var doNotShowLabel = new AppLabel
                {
                    Text = DepositsResources.DoNotShow,
                    Style = StyleHelper.ActionableLink,
                    VerticalTextAlignment = TextAlignment.Center
                };

                // The first glyph in dark gray marks the unchecked state, and the toggle swaps it
                // for the second glyph in green.
                check = new FontAwesome5Label
                {
                    Text = "\uF111",
                    FontFamily = "FontAwesome5Regular",
                    FontSize = 24,
                    TextColor = Color.FromHex(ColorResources.DarkGrayText),
                    VerticalTextAlignment = TextAlignment.Center
                };

                doNotShowStackLayout.Children.Add(check);
                doNotShowStackLayout.Children.Add(doNotShowLabel);

                var gestureRecog = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                gestureRecog.Tapped += ToggleDoNot_Tapped;

                page.Children.Add(doNotShowStackLayout);
                // The recognizer is attached to the whole row, so tapping either the icon or the
                // text toggles the setting.
                doNotShowStackLayout.GestureRecognizers.Add(gestureRecog);
            }

            var parentWidth = App.ScreenSize.Width;
            var nextButton = StyleHelper.GreenButtonRoundedBorder(AppResources.Next, "NextCaptureButton", StyleHelper.ButtonLabel, null);

            // Screen width minus 32 leaves room for the page's 15-unit padding on each side. For
            // example, a width of 375 gives 343.
            nextButton.WidthRequest = parentWidth - 32;
            nextButton.HorizontalOptions = LayoutOptions.CenterAndExpand;
            nextButton.BlockingClicked += Next_Clicked;

            page.Children.Add(nextButton);

            Content = page;
        }

        private void ToggleDoNot_Tapped(object sender, EventArgs e)
        {
            doNotShow = !doNotShow;

            if (doNotShow)
            {
                check.Text = "\uF058";
                check.TextColor = StyleHelper.ButtonGreen;
            }
            else
            {
                check.Text = "\uF111";
                check.TextColor = Color.FromHex(ColorResources.DarkGrayText);
            }

            Helpers.Settings.DoNotShow = doNotShow;
        }

        public void Next_Clicked(object sender, EventArgs e)
        {
            // The manager is created on the first tap only, so repeated taps reuse one instance
            // with the parent and side that were current at that tap.
            if (manager == null)
                manager = new CameraManager(parent, IsFront);
            manager.TakePicture();
        }
    }
}
