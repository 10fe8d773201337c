/*
 * Modal page that loads a deposit's check images and lets the user switch between the front and
 * back of the check. OnAppearing shows the global loading page and asks DepositsClient for the
 * images. DisplayDepositImages is passed as the success callback; it turns the returned data into
 * memory streams, hides the loading page and, on its first run, builds the tab frames, the two
 * images and the layout. HighlightFrontLabel and HighlightBackLabel toggle colours and image
 * visibility. They need every label, frame and image to exist, so they can only be reached after
 * that build. The Close toolbar item pops the page without animation.
 */
using System;
using System.IO;
using Bank.Online.Deposits;
using RalreLia.Services;
using RalreLia.CustomRenderers;
using Xamarin.Forms;
using RalreLia.Interfaces;
using RalreLia.Pages;

namespace RalreLia.Deposits
{
    public class DepositsViewCheckDetailsPage : ContentPage
    {
     
        AppLabel checkFrontLabel;
        AppLabel checkBackLabel;
        Frame frontFrame;
        Frame backFrame;
        Image checkFrontImage;
        Image checkBackImage;
        /// <summary>
        /// Set true only once the layout has been built, so later appearances skip the fetch.
        /// </summary>
        bool hasAppeared;
        DepositsClient client;
        string _depositId;
        /// <summary>
        /// Replaced on each callback; the image sources read these fields at the time they load.
        /// </summary>
        MemoryStream checkFrontImageStream;
        MemoryStream checkBackImageStream;

        public DepositsViewCheckDetailsPage(string depositId)
        {
            hasAppeared = false;

            Title = DepositsResources.CheckImagesTitle;
            NavigationPage.SetHasNavigationBar(this, true);
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayBackground);
            // Kept for the image request that OnAppearing makes.
            _depositId = depositId;

            var doneButton = new ToolbarItem
            {
                Text = AppResources.Close,
                Order = ToolbarItemOrder.Primary,
                StyleId = "DoneMenu",
            };

            doneButton.Clicked += async (sender, e) =>
            {
                // Closes the page by popping the modal stack, so the page has to have been pushed
                // modally.
                await Navigation.PopModalAsync(animated: false);
            };
            ToolbarItems.Add(doneButton);
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // The fetch runs on every appearance until the layout is built. The global loading
            // page shown here is hidden again in DisplayDepositImages.
            if (!hasAppeared)
            {
                DependencyService.Get<ILoadingPageService>(DependencyFetchTarget.GlobalInstance).ShowLoadingPage();
                client = new DepositsClient(this);
                await client.GetDepositImages(DisplayDepositImages, _depositId, false);
            }
        }

        internal void DisplayDepositImages(Api<DepositResponse> message, DepositResponse response)
        {
            // A missing image becomes an empty stream rather than null, so the image source always
            // has a stream to return.
            if (response.FrontImage != null)
            {
                checkFrontImageStream = new MemoryStream(response.FrontImage.DecodeData());
            }
            else
            {
                checkFrontImageStream = new MemoryStream();
            }
            if (response.BackImage != null)
            {
                checkBackImageStream = new MemoryStream(response.BackImage.DecodeData());
            }
            else
            {
                checkBackImageStream = new MemoryStream();
            }

            DependencyService.Get<ILoadingPageService>(DependencyFetchTarget.GlobalInstance).HideLoadingPage();
            // The controls are built only once; a later callback would refresh the streams but
            // keep the existing layout.
            if (checkFrontLabel == null)
            {
                checkFrontLabel = new AppLabel
                {
                    Text = DepositsResources.CheckFrontButton,
                    Style = StyleHelper.CardDetailsContent,
                    Scale = 1.1
                };
                checkBackLabel = new AppLabel
                {
                    Text = DepositsResources.CheckBackButton,
                    Style = StyleHelper.CardDetailsContent,
                    Scale = 1.1
                };
                // Each recognizer is attached to both the label and its frame, so a tap on either
                // one switches the view.
                TapGestureRecognizer frontTapGestureRecognizer = new TapGestureRecognizer();
                frontTapGestureRecognizer.NumberOfTapsRequired = 1;
                frontTapGestureRecognizer.Tapped += (sender, e) =>
                {
                    HighlightFrontLabel();
                };
                checkFrontLabel.GestureRecognizers.Add(frontTapGestureRecognizer);
                TapGestureRecognizer backTapGestureRecognizer = new TapGestureRecognizer();
                backTapGestureRecognizer.NumberOfTapsRequired = 1;
                backTapGestureRecognizer.Tapped += (sender, e) =>
                {
                    HighlightBackLabel();
                };
                checkBackLabel.GestureRecognizers.Add(backTapGestureRecognizer);

                frontFrame = new Frame
                {
                    Content = checkFrontLabel,
                    Padding = new Thickness(10, 2),
                    BorderColor = StyleHelper.ButtonGreen,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    HasShadow = false,
                };
                backFrame = new Frame
                {
                    Content = checkBackLabel,
                    Padding = new Thickness(10, 2),
                    BorderColor = StyleHelper.ButtonGreen,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    HasShadow = false,
                };
                frontFrame.GestureRecognizers.Add(frontTapGestureRecognizer);
                backFrame.GestureRecognizers.Add(backTapGestureRecognizer);

                checkFrontImage = new Image()
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Aspect = Aspect.AspectFill
                };

                // The lambda reads the field when the image loads, not when the lambda is created,
                // so it returns whichever stream the last callback stored.
                checkFrontImage.Source = ImageSource.FromStream(() =>
                {
                    return checkFrontImageStream;
                });

                checkBackImage = new Image()
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Aspect = Aspect.AspectFill
                };

                checkBackImage.Source = ImageSource.FromStream(() =>
                {
                    return checkBackImageStream;
                });

                // The page starts on the front side. This call must follow the creation of both
                // images because the highlight methods set their visibility.
                HighlightFrontLabel();

                // The tab row sits on top with both images below it, and only one image is visible
                // at a time.
                StackLayout stack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Children =
                    {
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.Center,
                            Padding = new Thickness(20, 20, 20, 10),
                            Spacing = 5,
                            VerticalOptions = LayoutOptions.Start,
                            Children =
                            {
                                frontFrame,
                                backFrame
                            }
                        },
                        checkFrontImage,
                        checkBackImage,
                    }
                };

                Content = stack;
                hasAppeared = true;
            }
        }

        /// <summary>
        /// Marks the front tab as selected with white text on a green fill, clears the back tab,
        /// and shows only the front image.
        /// </summary>
        void HighlightFrontLabel()
        {
            checkBackLabel.TextColor = Color.Black;
            backFrame.BackgroundColor = Color.Transparent;

            checkFrontLabel.TextColor = Color.White;
            frontFrame.BackgroundColor = StyleHelper.ButtonGreen;

            checkBackImage.IsVisible = false;
            checkFrontImage.IsVisible = true;
        }

        /// <summary>
        /// Mirrors HighlightFrontLabel for the back side.
        /// </summary>
        void HighlightBackLabel()
        {
            checkFrontLabel.TextColor = Color.Black;
            frontFrame.BackgroundColor = Color.Transparent;

            checkBackLabel.TextColor = Color.White;
            backFrame.BackgroundColor = StyleHelper.ButtonGreen;

            checkFrontImage.IsVisible = false;
            checkBackImage.IsVisible = true;
        }
    }
}
