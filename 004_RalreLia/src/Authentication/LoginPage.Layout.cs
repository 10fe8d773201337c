/*
 * Builds the sign-in page's view tree in code. It registers five named styles, then creates
 * background layers, call and locate buttons, a logo, a hidden alert banner, username and password
 * rows, an error row, a biometric link, a save-name switch, a login button and footer links.
 * Fields keep the views that the class later shows, hides or reads.
 */
using Enterprise.Security.Authentication;
using FFImageLoading.Svg.Forms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using RalreLia.CustomRenderers;
using RalreLia.Markdown;
using RalreLia.Services;
using Xamarin.Forms;

namespace RalreLia.Authentication
{
    public partial class LoginPage : ContentPage, IApiFinalize<AuthenticationResponse>
    {
        private SvgCachedImage SvgImage;
        private Image GraphicImage;
        private AbsoluteLayout AbsLayout;
        private Image GraphicImageAbs;
        private StackLayout TopLogoStack;
        private AppButton LocateButton;
        private AppButton CallButton;
        private Image LogoImage;
        private StackLayout AlertStack;
        private StackLayout AlertStackLine;
        private MarkdownView AlertText;
        private SvgCachedImage UsernameImage;
        private DoneEntry usernameEntry;
        private SvgCachedImage PasswordImage;
        private DoneEntry passwordEntry;
        /// <summary>
        /// Starts hidden and holds the error icon and ErrorMessage.
        /// </summary>
        private StackLayout IsFingerPrintInError;
        private AppLabel ErrorMessage;
        private StackLayout switchLayout;
        private StackLayout fingerprintStack;
        private AppLabel FingerPrint;
        private AppLabel SaveUserNameText;
        private SfSwitch saveUserNameSwitch;
        private StackLayout ForgotPasswordStack;
        private StackLayout PrivacyStack;
        private AppLabel pp_label;
        private AppLabel sep_label;
        private AppLabel faq_label;
        private AppLabel sep_label2;
        private AppLabel about_label;
        private AppLabel copyrightLabel;

        /// <summary>
        /// Every field is null until this method runs. The grid draws its last child on top, so the
        /// scroll view sits over the three background layers.
        /// </summary>
        private void InitializeComponent()
        {
            // Page resources
            var topButtonsStyle = new Style(typeof(AppButton));
            topButtonsStyle.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 0 });
            topButtonsStyle.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0d });
            topButtonsStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            topButtonsStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 50d });
            topButtonsStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 50d });

            var doneEntryStyle = new Style(typeof(DoneEntry));
            doneEntryStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Constants.White });
            doneEntryStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            doneEntryStyle.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = Constants.SYMEREXBlack555555 });
            doneEntryStyle.Setters.Add(new Setter { Property = Entry.FontFamilyProperty, Value = "Roboto-Medium" });
            doneEntryStyle.Setters.Add(new Setter { Property = Entry.FontSizeProperty, Value = 15d });
            doneEntryStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 45d });
            doneEntryStyle.Setters.Add(new Setter { Property = ExtendedEntry.ExtendedStateProperty, Value = ":NoCorrect" });
            doneEntryStyle.Setters.Add(new Setter { Property = Entry.PlaceholderColorProperty, Value = Constants.VeryLightGrayLine });
            doneEntryStyle.Setters.Add(new Setter { Property = ExtendedEntry.NoUnderlineProperty, Value = true });

            var mainLabelStyle = new Style(typeof(AppLabel));
            mainLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Constants.SYMEREXBlack333333 });
            mainLabelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "Roboto-Medium" });
            mainLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 15d });

            var disclaimerTextStyle = new Style(typeof(AppLabel));
            disclaimerTextStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Constants.White });
            disclaimerTextStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            disclaimerTextStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            disclaimerTextStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });

            var privacyLabelStyle = new Style(typeof(AppLabel));
            privacyLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Constants.White });
            privacyLabelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "Roboto-Medium" });
            privacyLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 14d });
            privacyLabelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            privacyLabelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            privacyLabelStyle.Setters.Add(new Setter { Property = Label.TextDecorationsProperty, Value = TextDecorations.Underline });

            var resources = new ResourceDictionary();
            resources.Add("TopButtonsStyle", topButtonsStyle);
            resources.Add("DoneEntryStyle", doneEntryStyle);
            resources.Add("MainLabelStyle", mainLabelStyle);
            resources.Add("DisclamerTextStyle", disclaimerTextStyle);
            resources.Add("PrivacyLabelStyle", privacyLabelStyle);

            BackgroundColor = Constants.MenuDark;
            Resources = resources;

            // Background images
            SvgImage = new SvgCachedImage
            {
                Aspect = Aspect.AspectFill,
                IsVisible = false
            };

            GraphicImage = new Image
            {
                IsVisible = false
            };

            GraphicImageAbs = new Image
            {
                IsVisible = false,
                Aspect = Aspect.Fill
            };
            AbsoluteLayout.SetLayoutFlags(GraphicImageAbs, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(GraphicImageAbs, new Rectangle(0, 0, 2, 2));

            AbsLayout = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            AbsLayout.Children.Add(GraphicImageAbs);

            // Top buttons
            LocateButton = new AppButton
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = topButtonsStyle,
                ImageSource = Constants.LoginLocateButtonImage,
                AutomationId = "LocationsImageButton",
                StyleId = "LocationsImageButton"
            };
            LocateButton.BlockingClicked += LocateButton_BlockingClicked;

            CallButton = new AppButton
            {
                HorizontalOptions = LayoutOptions.End,
                Style = topButtonsStyle,
                ImageSource = Constants.LoginCallButtonImage,
                AutomationId = "PhoneImageButton",
                StyleId = "PhoneImageButton"
            };
            CallButton.BlockingClicked += CallButton_BlockingClicked;

            var topButtonsStack = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            topButtonsStack.Children.Add(LocateButton);
            topButtonsStack.Children.Add(CallButton);

            LogoImage = new Image
            {
                Margin = new Thickness(0, 60, 0, 90),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Source = Constants.LoginLogoFileName
            };

            // Alert banner
            AlertText = new MarkdownView
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(5)
            };

            AlertStackLine = new StackLayout
            {
                Margin = new Thickness(5),
                Spacing = 5,
                Orientation = StackOrientation.Horizontal
            };
            AlertStackLine.Children.Add(AlertText);

            AlertStack = new StackLayout
            {
                Margin = new Thickness(0),
                IsVisible = false,
                BackgroundColor = Constants.SYMEREXBlack111111
            };
            AlertStack.Children.Add(AlertStackLine);

            // User name
            UsernameImage = new SvgCachedImage
            {
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://RalreLia.Resources.Images.ICN_Username.svg"),
                WidthRequest = 20,
                HeightRequest = 20,
                Margin = new Thickness(10, 0)
            };

            usernameEntry = new DoneEntry
            {
                AutomationId = AutomationLabelResources.Login_Username,
                StyleId = "EntryUsername",
                Style = doneEntryStyle,
                TextTransform = TextTransform.None,
                IsSpellCheckEnabled = false,
                IsTextPredictionEnabled = false,
                Placeholder = AuthResource.UserId,
                Keyboard = Keyboard.Create(KeyboardFlags.None)
            };
            usernameEntry.SetValue(ExtendedEntry.ExtendedStateProperty, ":NoReturn");
            usernameEntry.Focused += Handle_Focused;
            usernameEntry.Unfocused += Handle_Unfocused;

            var usernameStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                Padding = new Thickness(0),
                BackgroundColor = Constants.White
            };
            usernameStack.Children.Add(UsernameImage);
            usernameStack.Children.Add(usernameEntry);

            var usernameBorder = new SfBorder
            {
                BorderColor = Constants.VeryLightGrayLine,
                CornerRadius = new Thickness(0),
                BorderWidth = 1,
                BackgroundColor = Constants.White,
                Content = usernameStack
            };

            // Password
            PasswordImage = new SvgCachedImage
            {
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://RalreLia.Resources.Images.ICN_Password.svg"),
                WidthRequest = 20,
                HeightRequest = 20,
                Margin = new Thickness(10, 0)
            };

            passwordEntry = new DoneEntry
            {
                AutomationId = AutomationLabelResources.Login_Password,
                StyleId = "EntryPassword",
                Style = doneEntryStyle,
                IsPassword = true,
                Placeholder = AuthResource.Password,
                TextTransform = TextTransform.None
            };
            passwordEntry.SetValue(ExtendedEntry.ExtendedStateProperty, ":NoReturn");
            passwordEntry.Focused += Password_Focused;
            passwordEntry.Unfocused += Password_Unfocused;

            var passwordStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                Padding = new Thickness(0),
                BackgroundColor = Constants.White
            };
            passwordStack.Children.Add(PasswordImage);
            passwordStack.Children.Add(passwordEntry);

            var passwordBorder = new SfBorder
            {
                BorderColor = Constants.VeryLightGrayLine,
                CornerRadius = new Thickness(0),
                Margin = new Thickness(0, 15, 0, 0),
                BorderWidth = 1,
                BackgroundColor = Constants.White,
                Content = passwordStack
            };

            // Inline error
            var errorIcon = new FontAwesome5Label
            {
                Text = "\uF06A",
                TextColor = Constants.RejectedRed,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12
            };

            ErrorMessage = new AppLabel
            {
                Style = StyleHelper.InlineError,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            var errorLine = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(20, 0)
            };
            errorLine.Children.Add(errorIcon);
            errorLine.Children.Add(ErrorMessage);

            IsFingerPrintInError = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 15, 0, 5),
                IsVisible = false
            };
            IsFingerPrintInError.Children.Add(errorLine);

            // Biometric link and save user name switch
            FingerPrint = new AppLabel
            {
                Text = "Use Touch Id",
                IsVisible = true,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextDecorations = TextDecorations.Underline,
                TextColor = Constants.SYMEREXBlack333333,
                Style = mainLabelStyle
            };

            fingerprintStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0, 20, 0, 30)
            };
            fingerprintStack.Children.Add(FingerPrint);
            // The link starts a biometric sign-in through UseFingerPrintTapExecuted in LoginPage.
            FingerPrint.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(UseFingerPrintTapExecuted) });

            SaveUserNameText = new AppLabel
            {
                Text = AuthResource.SaveUserNameText,
                Style = mainLabelStyle,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            saveUserNameSwitch = new SfSwitch
            {
                HorizontalOptions = LayoutOptions.End,
                AllowIndeterminateState = false,
                VisualType = VisualType.Default,
                AutomationId = "UserNameSwitch"
            };

            var onState = new VisualState { Name = "On" };
            onState.Setters.Add(new Setter
            {
                Property = SfSwitch.SwitchSettingsProperty,
                Value = new DefaultSwitchSettings<OnState>
                {
                    ThumbBorderColor = Color.White,
                    ThumbColor = Color.White,
                    TrackBorderColor = Constants.SYMEREXBlack111111,
                    TrackColor = Constants.SYMEREXBlack111111
                }
            });

            var offState = new VisualState { Name = "Off" };
            offState.Setters.Add(new Setter
            {
                Property = SfSwitch.SwitchSettingsProperty,
                Value = new DefaultSwitchSettings<OffState>
                {
                    ThumbBorderColor = Color.White,
                    ThumbColor = Color.White,
                    TrackBorderColor = new Color(0.4, 0.4, 0.4, 1),
                    TrackColor = new Color(0.4, 0.4, 0.4, 1)
                }
            });

            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            commonStates.States.Add(onState);
            commonStates.States.Add(offState);
            VisualStateManager.GetVisualStateGroups(saveUserNameSwitch).Add(commonStates);

            var saveUserNameLine = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(0)
            };
            saveUserNameLine.Children.Add(SaveUserNameText);
            saveUserNameLine.Children.Add(saveUserNameSwitch);

            var saveUserNameStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 15, 0, 30),
                Spacing = 10
            };
            saveUserNameStack.Children.Add(saveUserNameLine);

            switchLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0)
            };
            switchLayout.Children.Add(fingerprintStack);
            switchLayout.Children.Add(saveUserNameStack);

            // Log in
            var loginButton = new AppButton
            {
                Text = AuthResource.LogIn,
                FontFamily = "Roboto-Medium",
                FontSize = 15,
                BackgroundColor = Constants.SYMEREXBlack111111,
                TextColor = Constants.White,
                BorderWidth = 1,
                CornerRadius = 0,
                AutomationId = "LoginButton",
                StyleId = "LoginButton",
                HeightRequest = 50
            };
            loginButton.BlockingClicked += LoginButton_BlockingClicked;

            var forgotPasswordLabel = new AppLabel
            {
                Text = AppResources.ForgotPasswordTitleText,
                Style = mainLabelStyle,
                TextColor = Constants.SYMEREXBlack333333,
                TextDecorations = TextDecorations.Underline,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            ForgotPasswordStack = new StackLayout
            {
                AutomationId = AutomationLabelResources.ForgotPassword_Stack,
                Padding = new Thickness(0, 25, 0, 5)
            };
            ForgotPasswordStack.Children.Add(forgotPasswordLabel);

            var loginStack = new StackLayout
            {
                Margin = new Thickness(20, 20, 20, 10),
                Padding = new Thickness(0),
                Spacing = 0
            };
            loginStack.Children.Add(usernameBorder);
            loginStack.Children.Add(passwordBorder);
            loginStack.Children.Add(IsFingerPrintInError);
            loginStack.Children.Add(switchLayout);
            loginStack.Children.Add(loginButton);
            loginStack.Children.Add(ForgotPasswordStack);

            var loginBorder = new SfBorder
            {
                BorderColor = Constants.VeryLightGrayLine,
                CornerRadius = new Thickness(0),
                BorderWidth = 1,
                BackgroundColor = new Color(1, 1, 1, 0.7019608),
                Content = loginStack
            };

            // Footer links
            pp_label = new AppLabel
            {
                Text = AuthResource.PrivacyPolicy,
                Style = privacyLabelStyle,
                StyleId = "PrivacyLabel"
            };

            sep_label = new AppLabel
            {
                Style = StyleHelper.ActionableLinkWhite,
                Text = " | ",
                HorizontalOptions = LayoutOptions.Center,
                StyleId = "sepLabel"
            };

            faq_label = new AppLabel
            {
                Text = AuthResource.FAQ,
                Style = privacyLabelStyle,
                StyleId = "FaqLabel"
            };

            sep_label2 = new AppLabel
            {
                Style = StyleHelper.ActionableLinkWhite,
                Text = " | ",
                HorizontalOptions = LayoutOptions.Center,
                StyleId = "sepLabel2"
            };

            about_label = new AppLabel
            {
                Text = AuthResource.AboutThisApp,
                Style = privacyLabelStyle,
                StyleId = "AboutLabel"
            };

            PrivacyStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.End,
                Padding = new Thickness(0, 40, 0, 15)
            };
            PrivacyStack.Children.Add(pp_label);
            PrivacyStack.Children.Add(sep_label);
            PrivacyStack.Children.Add(faq_label);
            PrivacyStack.Children.Add(sep_label2);
            PrivacyStack.Children.Add(about_label);

            // The links open their pages through the handlers in LoginPage.4.
            foreach (var (link, tapped) in new (View, System.EventHandler)[] { (ForgotPasswordStack, ForgotPassword_Tapped), (pp_label, PrivacyPolicy_Tapped), (faq_label, Faq_Tapped), (about_label, AboutUs_Tapped) })
            {
                var tap = new TapGestureRecognizer();
                tap.Tapped += tapped;
                link.GestureRecognizers.Add(tap);
            }

            // Legal notices
            copyrightLabel = new AppLabel
            {
                Style = disclaimerTextStyle,
                Text = AuthResource.CopyrightNotice
            };

            var legalNoticeLabel = new AppLabel
            {
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0),
                Style = disclaimerTextStyle,
                Text = AuthResource.CopyrightLegalNotice
            };
            Grid.SetColumn(legalNoticeLabel, 0);

            var equalHousingImage = new Image
            {
                Source = Constants.EqualHousingGraphicImage,
                Scale = 0.8,
                AnchorY = 0.1
            };
            Grid.SetColumn(equalHousingImage, 1);

            var legalNotice2Label = new AppLabel
            {
                Style = disclaimerTextStyle,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0),
                Text = AuthResource.CopyrightLegalNotice2
            };
            Grid.SetColumn(legalNotice2Label, 2);

            var legalGrid = new Grid
            {
                ColumnSpacing = 0,
                Margin = new Thickness(20, 0, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                }
            };
            legalGrid.Children.Add(legalNoticeLabel);
            legalGrid.Children.Add(equalHousingImage);
            legalGrid.Children.Add(legalNotice2Label);

            var legalStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.End,
                Spacing = 0,
                Padding = new Thickness(0)
            };
            legalStack.Children.Add(copyrightLabel);
            legalStack.Children.Add(legalGrid);

            // Page body
            TopLogoStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 20, 20, 30),
                Spacing = 0
            };
            TopLogoStack.Children.Add(topButtonsStack);
            TopLogoStack.Children.Add(LogoImage);
            TopLogoStack.Children.Add(AlertStack);
            TopLogoStack.Children.Add(loginBorder);
            TopLogoStack.Children.Add(PrivacyStack);
            TopLogoStack.Children.Add(legalStack);

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.Fill,
                Content = TopLogoStack
            };

            var rootGrid = new Grid();
            rootGrid.Children.Add(SvgImage);
            rootGrid.Children.Add(GraphicImage);
            rootGrid.Children.Add(AbsLayout);
            rootGrid.Children.Add(scrollView);

            Content = rootGrid;
        }
    }
}
